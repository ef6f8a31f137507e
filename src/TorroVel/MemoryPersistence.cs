/*
 * A dictionary-backed IPersistence whose virtual members FilePersistence overrides to add a disk
 * layer.
 */
using System;
using System.Collections.Generic;

namespace TorroVel {
  public class MemoryPersistence : IPersistence {
    private Dictionary<string, System.Object> memcache = new Dictionary<string, System.Object>();

    public MemoryPersistence() { }

    public virtual T Get<T>(string name, T def) {
      if (memcache.ContainsKey(name)) {
        // The cast throws InvalidCastException when the stored value is not a T.
        return (T) memcache[name];
      } else {
        return def;
      }
    }

    public virtual bool Put(string name, System.Object value) {
      // Overwrites any earlier value stored under the same name.
      memcache[name] = value;
      return true;
    }

    public virtual void PutWithException(string name, System.Object value) {
      Put(name, value);
    }

    public virtual bool Contains(string name) {
      return memcache.ContainsKey(name);
    }

    public virtual bool Remove(string name) {
      return memcache.Remove(name);
    }

    public virtual IList<string> Keys() {
      return new List<string>(memcache.Keys);
    }
  }
}
