namespace TorroVel {
  public class FriendOnlineStatusObservablePath : ObservablePath {
    /// <summary>
    /// Paths for friend online status, either a prefix covering all friends or one friend by id.
    /// </summary>
    public FriendOnlineStatusObservablePath() : base("friends", "onlineStatus") {
    }

    public FriendOnlineStatusObservablePath(long friendId) : base("friends", "onlineStatus", friendId) {
    }
  }
}
