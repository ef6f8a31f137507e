namespace JalveLix
{
    /// <summary>
    /// A view whose content is requested once and kept until the view shows another model.
    /// </summary>
    public interface ICacheableContent<T>
    {
        long CacheId { get; set; }
        void RequestContent();
        void OnContentReceived(IFuture<T> response);
        void OnContentError(IFuture<T> response);
        bool IsContentCached();
    }
}
