/*
 * Holds the friend list payload: the user's friends plus the friendship requests received and
 * sent, each a list of User read through UserSingleOrArrayConverter.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace TorroVel
{
    public class CacheableFriendshipList : CachedResponse
    {
        public CacheableFriendshipList()
        {
        }

        /// <summary>
        /// The key depends on no field, so every instance reports the same identifier whatever
        /// lists it holds.
        /// </summary>
        public override object CacheIdentifier
        {
            get { return "friendshipList"; }
        }


        [JsonConverter(typeof(UserSingleOrArrayConverter))]
        public List<User> users {
            get;
            set;
        }

        [JsonConverter(typeof(UserSingleOrArrayConverter))]
        public List<User> pendingFriendshipRequestsReceived
        {
            get;
            set;
        }

        [JsonConverter(typeof(UserSingleOrArrayConverter))]
        public List<User> pendingFriendshipRequestsSent
        {
            get;
            set;
        }
    }
}
