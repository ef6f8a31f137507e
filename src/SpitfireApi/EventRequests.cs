/*
 * Sends analytics events through the queue executor, each wrapped in a promise that resolves with
 * the server's response or rejects with the error message. LogEvent packs one event into a
 * comma-separated line described by a fixed header; LogCustomEvent sends a named event with
 * tracking variables attached.
 */
using System;
using System.Collections.Generic;
using TorroVel;
using RSG;

namespace SpitfireApi
{
    public class EventRequests
    {
        private readonly Spitfire _spitfire;

        public EventRequests(Spitfire spitfire)
        {
            _spitfire = spitfire;
        }

        public IPromise<Response> LogEvent(VelronoEventType eventId, string screen = "", string element = "", string value = "")
        {
            var eventPromise = new Promise<Response>();

            // The five fields follow the header order ts,eventId,screen,element,value; for example
            // event id 5 on screen "shop" with no element or value gives "<timestamp>,5,shop,,".
            var eventMessage = string.Format("{0},{1},{2},{3},{4}", TorroVel.Utils.GetEpochTimestamp(), (int)eventId, screen, element, value);
            // Each request carries a list of one event line under the header naming its columns.
            var request = new RequestRegisterEvents { header = "ts,eventId,screen,element,value", events = new List<string> { eventMessage } };

            _spitfire.QueueExecutor.QueueRequest(request, (response, error) =>
            {
                if (error == null) eventPromise.Resolve(response);
                else eventPromise.Reject(new Exception(error.Message));
            });

            return eventPromise;
        }

        public IPromise<Response> LogCustomEvent(string eventName, TrackVars trackVars)
        {
            var eventPromise = new Promise<Response>();
            // TrackVars attaches the variables to the request object before it is queued.
            var request = new RequestRegisterCustomEvent {eventName = eventName}.TrackVars(trackVars);

            _spitfire.QueueExecutor.QueueRequest(request, (response, error) =>
            {
                if (error == null) eventPromise.Resolve(response);
                else eventPromise.Reject(new Exception(error.Message));
            });

            return eventPromise;
        }
    }
}
