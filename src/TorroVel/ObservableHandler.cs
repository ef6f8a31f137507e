/*
 * Turns server push notifications and an optional timer into notifications for listeners of one
 * path prefix. The constructor subscribes to NotifyObservableMessage pushes. A push whose path
 * begins with the prefix, or an expired interval checked in Update, raises NotfiyListeners. Stop
 * and Destroy suppress every notification, while Pause only suppresses the timer. Destroy, also
 * run by the finalizer, unsubscribes from the push handler.
 */
namespace TorroVel {
  public class ObservableHandler {
    private readonly ClientPushHandler _clientPushHandler;
    private readonly float? _minimumNotifyintervalInSec;

    public ObservableHandler(ClientPushHandler clientPushHandler, ObservablePath observablePath) : this(clientPushHandler, observablePath, null) {
    }

    public ObservableHandler(ClientPushHandler clientPushHandler, ObservablePath observablePathPrefix, float? minimumNotifyintervalInSec) {
      _clientPushHandler = clientPushHandler;
      ObservablePathPrefix = observablePathPrefix;
      _minimumNotifyintervalInSec = minimumNotifyintervalInSec;

      _clientPushHandler.RegisterListener<NotifyObservableMessage>(OnClientPushNotify);
    }

    public ObservablePath ObservablePathPrefix { get; private set; }

    private void OnClientPushNotify(NotifyObservableMessage notifyObservableMessage) {
      // A null prefix ignores all pushes. Listeners receive the pushed path, which may be longer
      // than the prefix.
      if (ObservablePathPrefix != null && notifyObservableMessage.ObservablePath.BeginsWith(ObservablePathPrefix)) {
        UnityEngine.Debug.Log("notifyObservableRequestMessage=" + notifyObservableMessage + " notifies " + this);
        Notify(notifyObservableMessage.ObservablePath);
      }
    }

    public delegate void NotifyListener(ObservablePath observablePath);

    public event NotifyListener NotfiyListeners;

    public void Notify() {
      Notify(ObservablePathPrefix);
    }

    private void Notify(ObservablePath observablePath) {
      if (_stopped || _destroyed) {
        return;
      }

      // Any delivered notification, whether pushed or timed, restarts the interval.
      _timeSinceLastNotify = 0;
      if (NotfiyListeners != null) {
        NotfiyListeners(observablePath);
      }
    }

    private bool _paused;

    public void Pause() {
      _paused = true;
    }

    public void Unpause() {
      _paused = false;
    }

    private bool _stopped;

    /// <summary>
    /// Handlers start out unstopped, so Start only matters after Stop.
    /// </summary>
    public void Start() {
      _stopped = false;
    }

    public void Stop() {
      _stopped = true;
    }

    private float _timeSinceLastNotify;

    public void Update() {
      if (_minimumNotifyintervalInSec.HasValue) {
        // Needs Update once per frame. E.g. with an interval of 5 and deltaTime 0.02, the timer
        // fires after about 251 frames, because elapsed time must exceed the interval rather than
        // equal it.
        _timeSinceLastNotify += UnityEngine.Time.deltaTime;
        if (_minimumNotifyintervalInSec != null && _timeSinceLastNotify > _minimumNotifyintervalInSec.GetValueOrDefault() && !_paused) {
          Notify();
        }
      }
    }

    private bool _destroyed;

    public void Destroy() {
      _destroyed = true;
      _clientPushHandler.DeregisterListener<NotifyObservableMessage>(OnClientPushNotify);
    }

    ~ObservableHandler() {
      Destroy();
    }
  }

}
