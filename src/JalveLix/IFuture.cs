using System;

namespace JalveLix
{
    /// <summary>
    /// A value that a background call delivers later, or the error it failed with. The callbacks run on
    /// the main thread.
    /// </summary>
    public interface IFuture<T>
    {
        T Value { get; }
        Exception Error { get; }
        IFuture<T> OnSuccess(Action<IFuture<T>> callback);
        IFuture<T> OnError(Action<IFuture<T>> callback);
    }
}
