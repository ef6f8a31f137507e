/*
 * Caches one value per key, built by the creator function the first time that key is requested.
 * Reads take no lock. Writes copy the dictionary under a lock and swap the reference, so a
 * published dictionary is never changed afterwards.
 */
using System;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
    internal class ThreadSafeStore<TKey, TValue>
    {
        private Dictionary<TKey, TValue> _store;
        private readonly object _lock = new object();
        private readonly Func<TKey, TValue> _creator;

        public ThreadSafeStore(Func<TKey, TValue> creator)
        {
            if (creator == null)
                throw new ArgumentNullException("creator");

            _creator = creator;
        }

        public TValue Get(TKey key)
        {
            if (_store == null)
                return AddValue(key);

            TValue value;
            if (!_store.TryGetValue(key, out value))
                return AddValue(key);

            return value;
        }

        private TValue AddValue(TKey key)
        {
            // The creator runs outside the lock, so two threads missing the same key may both call
            // it; the first to publish wins, and the other returns that stored value.
            TValue value = _creator(key);

            lock (_lock)
            {
                if (_store == null)
                {
                    // Filled before it is published, so a lock-free reader never sees it mid-insert.
                    _store = new Dictionary<TKey, TValue> { [key] = value };
                }
                else
                {
                    TValue checkValue;
                    if (_store.TryGetValue(key, out checkValue))
                        return checkValue;

                    // Copying costs time proportional to the store's size for each new key, but
                    // leaves readers of the old dictionary unaffected.
                    var dict = new Dictionary<TKey, TValue>(_store);
                    dict[key] = value;
                    _store = dict;
                }
                
                return value;
            }
        }
    }
}
