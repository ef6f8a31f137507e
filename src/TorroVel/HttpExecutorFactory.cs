using UnityEngine.Networking;

namespace TorroVel {
  public class HttpExecutorFactory {
    /// <summary>
    /// Returns a new UnityWebRequest-based HTTP executor on every call.
    /// </summary>
    public static HttpExecutor Create() {
      return new UnityRequestHttpExecutor();
    }
  }
}
