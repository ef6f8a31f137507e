/*
 * Base error type whose message is set once at construction.
 */
namespace TorroVel {
  public class Error {
    public Error(string message) {
      Message = message;
    }

    public string Message { get; private set; }
  }
}
