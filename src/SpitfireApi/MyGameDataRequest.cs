/*
 * Request for myGame/testMethod, typed to answer with MyGameDataResponse; its JSON carries only
 * userId.
 */
using TorroVel;
using Newtonsoft.Json;
using UnityEngine;

namespace SpitfireApi
{
    [API("myGame/testMethod", description = "Spitfire extension example request. Doesn't do much!")]
    public class MyGameDataRequest : TorroVel.Request<MyGameDataResponse>
    {

        [JsonProperty("userId")]
        private long _userId;

        /// <summary>
        /// Set-only; serialization reads the private field.
        /// </summary>
        public long UserId { set => _userId = value; }

    }

}
