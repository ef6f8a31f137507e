/*
 * Adds a cache layer to the request-on-notify handler. Each outgoing request gets cache keys
 * copied from whatever entry the CacheRecivier delegate returns. Each response is passed through
 * VelronoCache.DoCache before the receiver sees it, except when IsCacheOk() returns true; in that
 * case the receiver is not called at all.
 */
namespace TorroVel {
  public class CachedRequestObservableHandler<T, TR> : RequestObservableHandler<T, TR> where T : CacheableRequest<TR> where TR : CachedResponse {
    public delegate TR CacheRecivier();

    private readonly VelronoCache _velronoCache;
    private CacheRecivier _cacheRecivier;

    public CachedRequestObservableHandler(QueueExecutor queueExecutor, VelronoCache velronoCache, ClientPushHandler clientPushHandler, ObservablePath observablePathPrefix, RequestGenerator reqeuestGenerator, ResponseReceiver responseReceiver, CacheRecivier cacheRecivier, float? minimumNotifyintervalInSec) : base(queueExecutor, clientPushHandler, observablePathPrefix, reqeuestGenerator, responseReceiver, minimumNotifyintervalInSec) {
      _velronoCache = velronoCache;
      _cacheRecivier = cacheRecivier;
    }

    public CachedRequestObservableHandler<T, TR> SetCacheRecivier(CacheRecivier cacheRecivier) {
      _cacheRecivier = cacheRecivier;
      return this;
    }

    public TR GetCachedEntry() {
      // With no delegate set, null is what reaches CopyCacheKeys in GenerateRequest.
      return _cacheRecivier != null ? _cacheRecivier() : null;
    }

    protected override T GenerateRequest(RequestGenerator requestGeneratorDelegate, ObservablePath observablePath) {
      return (T) base.GenerateRequest(requestGeneratorDelegate, observablePath).CopyCacheKeys(GetCachedEntry());
    }

    protected override void ReceiveResponse(ResponseReceiver responseReceiverDelegate, ObservablePath observablePath, TR response) {
      if (!response.IsCacheOk()) {
        base.ReceiveResponse(responseReceiverDelegate, observablePath, _velronoCache.DoCache(response));
      }
    }
  }
}
