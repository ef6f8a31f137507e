/*
 * Turns each notification of the ObservableHandler base into a server request. The constructor
 * hooks Notify onto NotfiyListeners, and GenerateRequest builds a request for the notified path.
 * QueueExecutor sends the request, and a successful response goes to ReceiveResponse. Both steps
 * are virtual, so the cached subclass can change the request and the response.
 */
namespace TorroVel {
  public class RequestObservableHandler<T, TR> : ObservableHandler where T : Request<TR> where TR : Response {
    public delegate T RequestGenerator(ObservablePath observablePath);

    public delegate void ResponseReceiver(ObservablePath observablePath, TR response);

    private readonly QueueExecutor _queueExecutor;
    private readonly ResponseReceiver _responseReceiverDelegate;
    private readonly RequestGenerator _requestGeneratorDelegate;

    public RequestObservableHandler(QueueExecutor queueExecutor, ClientPushHandler clientPushHandler, ObservablePath observablePathPrefix, RequestGenerator reqeuestGenerator, ResponseReceiver responseReceiver, float? minimumNotifyintervalInSec) : base(clientPushHandler, observablePathPrefix, minimumNotifyintervalInSec) {
      _queueExecutor = queueExecutor;
      _requestGeneratorDelegate = reqeuestGenerator;
      _responseReceiverDelegate = responseReceiver;

      NotfiyListeners += Notify;
    }

    private void Notify(ObservablePath observablePath) {
      RequestNotify(observablePath);
    }

    protected virtual T GenerateRequest(RequestGenerator requestGeneratorDelegate, ObservablePath observablePath) {
      return requestGeneratorDelegate(observablePath);
    }

    protected virtual void ReceiveResponse(ResponseReceiver responseReceiverDelegate, ObservablePath observablePath, TR response) {
      responseReceiverDelegate(observablePath, response);
    }

    private void RequestNotify(ObservablePath observablePath) {
      // Without a generator, notifications are ignored and nothing is queued.
      if (_requestGeneratorDelegate != null) {
        _queueExecutor.QueueRequest(GenerateRequest(_requestGeneratorDelegate, observablePath), new RequestReceiver<TR>((response, error) => {
          // Responses that arrive with an error, or when no receiver is set, are dropped without
          // notice.
          if (_responseReceiverDelegate != null && error == null) {
            ReceiveResponse(_responseReceiverDelegate, observablePath, response);
          }
        }), true, 1);
      }
    }
  }
}
