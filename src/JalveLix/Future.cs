/*
 * Runs a function on a thread-pool thread and reports its value or its exception to callbacks,
 * which the Dispatcher runs on the main thread. Process records the outcome and sets _done under
 * the lock, then dispatches a copy of the matching callback list. OnSuccess and OnError add to the
 * lists while the call is pending, or dispatch at once when the call has finished and its outcome
 * matches. The shared lock ensures that each callback is either in the copied list or sees _done.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace JalveLix
{
    /// <summary>
    /// Runs a blocking call off the main thread. The callbacks go through the Dispatcher to the main
    /// thread, also those added after the call has finished.
    /// </summary>
    public class Future<T> : IFuture<T>
    {
        private readonly object _lock = new object();
        private readonly List<Action<IFuture<T>>> _successCallbacks = new List<Action<IFuture<T>>>();
        private readonly List<Action<IFuture<T>>> _errorCallbacks = new List<Action<IFuture<T>>>();
        /// <summary>
        /// Set only under _lock, together with Value and Error.
        /// </summary>
        private bool _done;

        public T Value { get; private set; }
        public Exception Error { get; private set; }

        public IFuture<T> OnSuccess(Action<IFuture<T>> callback)
        {
            AddCallback(_successCallbacks, callback);
            return this;
        }

        public IFuture<T> OnError(Action<IFuture<T>> callback)
        {
            AddCallback(_errorCallbacks, callback);
            return this;
        }

        public void Process(Func<T> call)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                // If the call throws, Value stays default(T) and Error holds the exception.
                T value = default(T);
                Exception error = null;
                try
                {
                    value = call();
                }
                catch (Exception e)
                {
                    error = e;
                }

                List<Action<IFuture<T>>> callbacks;
                lock (_lock)
                {
                    Value = value;
                    Error = error;
                    _done = true;
                    // The list is copied under the lock, and the copy is then dispatched outside
                    // it.
                    callbacks = new List<Action<IFuture<T>>>(error == null ? _successCallbacks : _errorCallbacks);
                }
                foreach (var callback in callbacks)
                {
                    Dispatch(callback);
                }
            });
        }

        private void AddCallback(List<Action<IFuture<T>>> callbacks, Action<IFuture<T>> callback)
        {
            lock (_lock)
            {
                if (!_done)
                {
                    callbacks.Add(callback);
                    return;
                }
            }
            // Already finished: only the callbacks of the outcome run.
            if ((Error == null) == (callbacks == _successCallbacks))
            {
                Dispatch(callback);
            }
        }

        private void Dispatch(Action<IFuture<T>> callback)
        {
            Dispatcher.InvokeAsync(() => callback(this));
        }
    }
}
