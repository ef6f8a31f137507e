/*
 * Builds observable paths under "chats", either for one chat thread id or as a bare prefix.
 */
namespace TorroVel {
  public class ChatThreadObservablePath : ObservablePath {
    public ChatThreadObservablePath(long chatThreadId) : base("chats", "chatThread", chatThreadId) {
    }

    public ChatThreadObservablePath() : base("chats") {
    }
  }
}
