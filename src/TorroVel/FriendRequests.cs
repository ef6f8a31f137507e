/*
 * Groups the friendship endpoints as request classes nested inside FriendRequests. Four of them
 * carry only the other user's id, serialized as "friendUserId", and are typed to the plain
 * Response. Listing friends is a CacheableRequest whose result, CacheableFriendshipList, reports a
 * fixed cache identifier. The online-status check sends a list of ids and is typed to
 * OnlineStatusResponse.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace TorroVel
{
    /// <summary>
    /// Has no members of its own; it serves only as the outer name for the nested request types.
    /// </summary>
    public class FriendRequests
    {
        public FriendRequests() { }

        [API("friends/inviteFriend", description = "Send friendship invitation to other user - you will not be friends until invite accepted", requiresLogin = true)]
        public class RequestInviteToFriendship : Request<Response>
        {
            [JsonProperty(PropertyName = "friendUserId")]
            public long FriendUserId
            {
                get;
                set;
            }
        }

        [API("friends/acceptInvite", description = "Accept friendship invitation", requiresLogin = true)]
        public class RequestAcceptFriendshipInvite : Request<Response>
        {
            [JsonProperty(PropertyName = "friendUserId")]
            public long FriendUserId
            {
                get;
                set;
            }
        }

        [API("friends/declineInvite", description = "Decline friendship invitation", requiresLogin = true)]
        public class RequestDeclineFriendshipInvite : Request<Response>
        {
            [JsonProperty(PropertyName = "friendUserId")]
            public long FriendUserId
            {
                get;
                set;
            }
        }

        [API("friends/terminateFriendship", description = "Terminate friendship", requiresLogin = true)]
        public class RequestTerminateFriendship : Request<Response>
        {
            [JsonProperty(PropertyName = "friendUserId")]
            public long FriendUserId
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Declares no fields, so every instance of this request is alike.
        /// </summary>
        [API("friends/listFriends", description = "List friends and pending invitations sent to you as well as those sent from you", requiresLogin = true)]
        public class RequestListFriends : CacheableRequest<CacheableFriendshipList>
        {
        }

        [API("friends/checkOnlineStatus", description = "Check online status for a list of userIds", requiresLogin = true)]
        public class RequestCheckOnlineStatusForUsers : Request<OnlineStatusResponse>
        {
            /// <summary>
            /// Ids go out as a JSON array under "friendsToCheck"; the typed result holds
            /// OnlineStatus entries, each carrying its own userId.
            /// </summary>
            [JsonProperty(PropertyName = "friendsToCheck")]
            public List<long> FriendsToCheck
            {
                get;
                set;
            }
        }
    }
}
