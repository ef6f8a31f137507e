/*
 * Keeps listeners by the message type they registered for. It calls each listener whose type the
 * pushed message is an instance of, so a listener for a base type also receives derived messages.
 */
using System;
using System.Collections.Generic;

namespace TorroVel {
  /// <summary>
  /// Hands messages pushed from the server to the listeners registered for their type.
  /// </summary>
  public class ClientPushHandler {
    private readonly Dictionary<Type, List<Delegate>> _listeners = new Dictionary<Type, List<Delegate>>();

    public void RegisterListener<T>(Action<T> listener) {
      if (!_listeners.ContainsKey(typeof(T))) {
        _listeners[typeof(T)] = new List<Delegate>();
      }
      _listeners[typeof(T)].Add(listener);
    }

    /// <summary>
    /// Removes one matching delegate. A list left empty stays in the map.
    /// </summary>
    public void DeregisterListener<T>(Action<T> listener) {
      if (_listeners.ContainsKey(typeof(T))) {
        _listeners[typeof(T)].Remove(listener);
      }
    }

    public void OnMessageReceived(object message) {
      // Loops over copies of the map and of each list, so listeners can register or deregister
      // during dispatch.
      foreach (var entry in new List<KeyValuePair<Type, List<Delegate>>>(_listeners)) {
        if (entry.Key.IsInstanceOfType(message)) {
          foreach (var listener in entry.Value.ToArray()) {
            // A listener's exception comes out wrapped in TargetInvocationException and skips the
            // listeners after it.
            listener.DynamicInvoke(message);
          }
        }
      }
    }
  }
}
