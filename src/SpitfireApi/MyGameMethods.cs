/*
 * Fetches this game's data at login, stores the latest response in Spitfire persistence and then
 * notifies listeners. Initialize must run first, because every fetch uses the request helper it
 * builds.
 */
using System;
using TorroVel;
using RSG;
using UnityEngine;

namespace SpitfireApi
{
    [SpitfireMethod]
    public class MyGameMethods : ISpitfireMethod
    {
        private Spitfire _spitfire;
        private MyGameRequests _myGameRequests;

        public event Action<MyGameDataResponse> OnMyGameDataReceived;

        private const string MyGameDataKey = "MyGameData";

        public void Initialize(Spitfire spitfire)
        {
            _spitfire = spitfire;
            _myGameRequests = new MyGameRequests(_spitfire);
        }

        public void InitializeOnLogin(SessionUser sessionUser, LoginType loginType)
        {
            GetMyGameData();
        }

        public IPromise<MyGameDataResponse> GetMyGameData()
        {
            // The first Then stores the response and passes it on, as the assignment's value; the
            // second raises the event, so a listener that reads GameData already sees the new
            // value.
            return _myGameRequests.MyGameData()
                .Then(myResponse => GameData = myResponse)
                .Then(myResponse => TriggerOnMyGameDataResponse(myResponse))
              ;
        }

        public MyGameDataResponse GameData {
            // The fallback is a fresh response, whose LevelId is 0.
            get => _spitfire.Persistence.Get(MyGameDataKey, new MyGameDataResponse());
            private set => _spitfire.Persistence.Put(MyGameDataKey, value);
        }

        private void TriggerOnMyGameDataResponse(MyGameDataResponse myGameDataResponse)
        {
            OnMyGameDataReceived?.Invoke(myGameDataResponse);
        }
    }
}
