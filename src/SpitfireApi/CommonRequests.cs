/*
 * Queues the settings request for a player and ad config id and turns its reply into a promise.
 */
using System;
using TorroVel;
using RSG;

namespace SpitfireApi
{
    public class CommonRequests
    {
        private readonly Spitfire _spitfire;

        public CommonRequests(Spitfire spitfire)
        {
            _spitfire = spitfire;
        }

        public IPromise<Settings> Settings(SessionUser user, string adConfigId)
        {
            var settingsPromise = new Promise<Settings>();

            // The reply is only handed back; CommonMethods stores it and raises events.
            _spitfire.QueueExecutor.QueueRequest(new RequestSettings { user = user, adConfigId = adConfigId }, (settings, error) =>
            {
                if (error == null) settingsPromise.Resolve(settings);
                else settingsPromise.Reject(new Exception(error.Message));
            });

            return settingsPromise;
        }
    }
}
