/*
 * Describes chat data in two shapes: a full thread with its id, member ids and messages, and a
 * list of stripped thread summaries. Both derive from CachedResponse and supply a cache key. The
 * full thread builds its key from its id through a static helper, while the summary list uses one
 * fixed key. JsonProperty attributes bind each property to a camelCase JSON name, and the message
 * and summary lists go through small converter subclasses.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace TorroVel
{
    public class CacheableChatThread : CachedResponse
    {
        public CacheableChatThread() { }

        /// <summary>
        /// Static, so a key can be built from an id alone, without a loaded thread; id 42 gives
        /// "chatThread_42", the same string CacheIdentifier returns for a thread whose ChatThreadId
        /// is 42.
        /// </summary>
        public static string GetCachedIdentifier(long chatThreadId)
        {
            return string.Format("chatThread_{0}", chatThreadId);
        }

        public override object CacheIdentifier
        {
            get { return GetCachedIdentifier(ChatThreadId); }
        }

        [JsonProperty(PropertyName = "chatThreadId")]
        public long ChatThreadId
        {
            get;
            set;
        }

        [JsonProperty(PropertyName = "members")]
        public List<long> MembersList
        {
            get;
            set;
        }

        [JsonConverter(typeof(ChatThreadMessageSingleOrArrayConverter))]
        [JsonProperty(PropertyName = "messages")]
        public List<ChatThreadMessage> MessagesList
        {
            get;
            set;
        }
    }

    public class ChatThreadMessage
    {
        public ChatThreadMessage() { }

        [JsonProperty(PropertyName = "message")]
        public string Message
        {
            get;
            set;
        }

        [JsonProperty(PropertyName = "senderUserId")]
        public long SenderUserId
        {
            get;
            set;
        }

        [JsonProperty(PropertyName = "timestamp")]
        public long Timestamp
        {
            get;
            set;
        }

        [JsonProperty(PropertyName = "seenByRequestingUser")]
        public bool SeenByRequestingUser
        {
            get;
            set;
        }
    }

    /// <summary>
    /// An empty subclass that closes SingleOrArrayConverter over ChatThreadMessage, giving the
    /// JsonConverter attribute on MessagesList a named type.
    /// </summary>
    public class ChatThreadMessageSingleOrArrayConverter : SingleOrArrayConverter<ChatThreadMessage>
    {
        public ChatThreadMessageSingleOrArrayConverter() { }
    }

    public class CacheableChatThreadOverviewList : CachedResponse
    {
        public CacheableChatThreadOverviewList() { }

        /// <summary>
        /// Takes no argument because the overview list has one key, unlike the per-thread key of
        /// CacheableChatThread.
        /// </summary>
        public static string GetCachedIdentifier()
        {
            return "myChatThreadsList";
        }

        public override object CacheIdentifier
        {
            get { return GetCachedIdentifier(); }
        }

        [JsonConverter(typeof(ChatThreadStrippedSingleOrArrayConverter))]
        [JsonProperty(PropertyName = "chatThreadsStripped")]
        public List<ChatThreadStripped> ChatThreads
        {
            get;
            set;
        }
    }

    public class ChatThreadStripped
    {
        public ChatThreadStripped() { }

        [JsonProperty(PropertyName = "chatThreadId")]
        public long ChatThreadId
        {
            get;
            set;
        }

        [JsonProperty(PropertyName = "threadMemberUserIds")]
        public List<long> ThreadMemberUserIdsList
        {
            get;
            set;
        }

        [JsonProperty(PropertyName = "lastUpdated")]
        public long LastUpdated
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Same pattern as the message converter, closed over ChatThreadStripped for ChatThreads.
    /// </summary>
    public class ChatThreadStrippedSingleOrArrayConverter : SingleOrArrayConverter<ChatThreadStripped>
    {
        public ChatThreadStrippedSingleOrArrayConverter() { }
    }
}
