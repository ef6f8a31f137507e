using System.Collections.Generic;

namespace TorroVel {
  /// <summary>
  /// Keeps the latest cached response under its CacheIdentifier.
  /// </summary>
  public class VelronoCache {
    private readonly Dictionary<object, CachedResponse> _entries = new Dictionary<object, CachedResponse>();

    public TR DoCache<TR>(TR response) where TR : CachedResponse {
      _entries[response.CacheIdentifier] = response;
      response.ExtraCache(this);
      return response;
    }
  }
}
