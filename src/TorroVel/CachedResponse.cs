/*
 * Abstract response that can be cached, carrying a status, a cache key and a timestamp, plus an
 * identifier each subclass must supply.
 */
using Newtonsoft.Json;

namespace TorroVel
{
    public abstract class CachedResponse : Response
    {
        private string internalStatus = string.Empty;
        
        protected CachedResponse()
        {
        }
        /// <summary>
        /// Because of new, this property hides Response.status. Code that holds the object as a
        /// Response reads the base property, not this backing field.
        /// </summary>
        public new string status
        {

            get
            {
                return this.internalStatus;
            }
            set
            {
                this.internalStatus = value;
            }

        }
        
        public string cacheKey { get; set; }

        public string cacheTimestamp { get; set; }

        [JsonIgnore]
        public abstract object CacheIdentifier
        {
            get;
        }

        public virtual void ExtraCache(VelronoCache velronoCache)
        {
            
        }

        public bool IsCacheOk()
        {
            // Status starts as the empty string. It becomes null only if set so, and then Equals
            // throws.
            return this.status.Equals("CACHE_OK");
        }
    }
}
