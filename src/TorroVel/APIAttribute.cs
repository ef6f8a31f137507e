using System;

namespace TorroVel {
  /// <summary>
  /// Names the server uri of a request class and how the queue treats it: persisted requests are kept until
  /// sent, and requests that require login wait until the user has logged in.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, Inherited = true)]
  public class APIAttribute : Attribute {
    public readonly string uri;
    public string description = "";
    public bool persisted = false;
    public bool requiresLogin = true;

    public APIAttribute(string uri) {
      this.uri = uri;
    }

    public static APIAttribute GetAttributeFromRequestType(Type requestType) {
      return (APIAttribute)Attribute.GetCustomAttribute(requestType, typeof(APIAttribute), true);
    }
  }
}
