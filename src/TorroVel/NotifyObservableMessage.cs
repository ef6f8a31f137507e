namespace TorroVel {
  /// <summary>
  /// A push from the server saying that what lies under ObservablePath has changed.
  /// </summary>
  public class NotifyObservableMessage {
    public ObservablePath ObservablePath { get; set; }

    public override string ToString() {
      return "NotifyObservableMessage(" + string.Join("/", ObservablePath.Path) + ")";
    }
  }
}
