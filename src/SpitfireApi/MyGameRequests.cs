/*
 * Wraps the callback-based request queue in an RSG promise for the game-data call.
 */
using System;
using TorroVel;
using RSG;

namespace SpitfireApi
{
    public class MyGameRequests
    {
        private readonly Spitfire _spitfire;

        public MyGameRequests(Spitfire spitfire)
        {
            _spitfire = spitfire;
        }

        public IPromise<MyGameDataResponse> MyGameData()
        {
            // The request reads the session player's userId, so the player must be set;
            // MyGameMethods fetches from InitializeOnLogin.
            var examplePromise = new Promise<MyGameDataResponse>();

            // make the API Request
            var myGameDataRequest = new MyGameDataRequest
            {
                UserId = _spitfire.Player.userId
            };

            // The callback settles the promise: a null error resolves it with the response, any
            // other error rejects it with a new Exception that keeps only the message.
            _spitfire.QueueExecutor.QueueRequest(myGameDataRequest, (response, error) =>
            {
                if (error == null)
                    examplePromise.Resolve(response);
                else
                    examplePromise.Reject(new Exception(error.Message));
            });

            // Callers attach Then and Catch handlers to get the outcome.
            return examplePromise;
        }
    }
}
