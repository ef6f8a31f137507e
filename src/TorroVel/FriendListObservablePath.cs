namespace TorroVel {
  public class FriendListObservablePath : ObservablePath {
    /// <summary>
    /// A fixed observable path naming the friend list under "friends".
    /// </summary>
    public FriendListObservablePath() : base("friends", "friendList") {
    }
  }
}
