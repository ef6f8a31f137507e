/*
 * A request for a response type derived from CachedResponse. It carries a status and the cache key
 * and timestamp, which CopyCacheKeys copies from an earlier cached response.
 */
using Newtonsoft.Json;

namespace TorroVel
{
	public class CacheableRequest<T> : Request<T> where T : CachedResponse
	{
		public CacheableRequest()
		{
		}

		public string status { get; set; }

		public string cacheKey { get; set; }

		public string cacheTimestamp { get; set; }

		public CacheableRequest<T> CopyCacheKeys(CachedResponse cachedResponse)
		{
			// A null response leaves both fields unchanged, and the method returns this for
			// chaining.
			if (cachedResponse != null)
			{
				this.cacheKey = cachedResponse.cacheKey;
				this.cacheTimestamp = cachedResponse.cacheTimestamp;
			}
			return this;
		}
	}
}
