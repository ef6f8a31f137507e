using System.Collections.Generic;

namespace TorroVel
{
	/// <summary>
	/// Implement this and set as serializer to get
	/// more controll over the Serialize and Deserialize process.
	/// </summary>
	public interface CacheSerializer
	{
		/// <summary>
		/// This converts a cached response to and from a string-keyed dictionary; the cache is
		/// passed in both directions.
		/// </summary>
		Dictionary<string, object> Serialize(CachedResponse o, VelronoCache velronoCache);
		CachedResponse DeSerialize(Dictionary<string, object> o, VelronoCache velronoCache);
	}
}
