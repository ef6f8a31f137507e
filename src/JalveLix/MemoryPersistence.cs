/*
 * Key–value store kept only in memory for the life of the instance, with virtual members a
 * subclass can override.
 */
using System.Collections.Generic;

namespace JalveLix
{
    public class MemoryPersistence
    {
        private readonly Dictionary<string, object> _memcache = new Dictionary<string, object>();

        public virtual T Get<T>(string name, T def)
        {
            if (_memcache.ContainsKey(name))
            {
                // The stored value must be of type T; otherwise the cast throws instead of
                // returning def.
                return (T) _memcache[name];
            }

            return def;
        }

        public virtual bool Put(string name, object value)
        {
            // Overwrites any earlier value and always reports true.
            _memcache[name] = value;
            return true;
        }

        public virtual bool Contains(string name)
        {
            return _memcache.ContainsKey(name);
        }

        public virtual bool Remove(string name)
        {
            return _memcache.Remove(name);
        }

        public virtual IList<string> Keys()
        {
            // Returns a copy, so changing the list leaves the store alone.
            return new List<string>(_memcache.Keys);
        }

        public virtual void Clear()
        {
            _memcache.Clear();
        }
    }
}
