/*
 * Passes event logging calls straight to EventRequests without adding behaviour.
 */
using TorroVel;
using RSG;

namespace SpitfireApi
{
    public class EventMethods
    {
        private readonly Spitfire _spitfire;
        private readonly EventRequests _eventRequests;

        public EventMethods(Spitfire spitfire, EventRequests eventRequests)
        {
            _spitfire = spitfire;
            _eventRequests = eventRequests;
        }

        /// <summary>
        /// Empty strings are the defaults for the optional fields, so they show as empty columns in
        /// the event line.
        /// </summary>
        public IPromise<Response> LogEvent(VelronoEventType eventId, string screen = "", string element = "", string value = "")
        {
            return _eventRequests.LogEvent(eventId, screen, element, value);
        }

        public IPromise<Response> LogCustomEvent(string eventName, TrackVars trackVars)
        {
            return _eventRequests.LogCustomEvent(eventName, trackVars);
        }
    }
}
