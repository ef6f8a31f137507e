/*
 * Describes the answer to an online-status check: one OnlineStatus per user, with an online flag,
 * an activity id and the time since last seen, gathered in OnlineStatusResponse through a
 * converter subclass.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace TorroVel
{
    public class OnlineStatus
    {
        public OnlineStatus()
        {
        }

        public long userId
        {
            get;
            set;
        }

        public bool online
        {
            get;
            set;
        }

        public int applicationActivityId
        {
            get;
            set;
        }

        public long timeSinceLastSeen
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Result type of RequestCheckOnlineStatusForUsers in FriendRequests.
    /// </summary>
    public class OnlineStatusResponse : Response
    {
        public OnlineStatusResponse()
        {
        }

        [JsonConverter(typeof(OnlineStatusSingleOrArrayConverter))]
        public List<OnlineStatus> onlineStatuses
        {
            get;
            set;
        }
    }

    public class OnlineStatusSingleOrArrayConverter : SingleOrArrayConverter<OnlineStatus>
    {
        public OnlineStatusSingleOrArrayConverter() { }
    }
}
