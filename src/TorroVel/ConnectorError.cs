/*
 * An error that carries a ConnectorErrorReason next to its message, both fixed at construction.
 */
namespace TorroVel {
  public class ConnectorError : Error {
    public ConnectorError(string message, ConnectorErrorReason reason) : base(message) {
      Reason = reason;
    }

    public ConnectorErrorReason Reason { get; private set; }
  }
}
