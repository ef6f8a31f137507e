/*
 * Wraps an error reply from the server. Velrono.DeserializeErrorResponse parses the JSON into
 * ServerErrorResponse, and the internal constructor keeps its message and description and builds a
 * readable Message from both.
 */
using Newtonsoft.Json;

namespace TorroVel {
  public class ServerError : Error {
    /// <summary>
    /// Text constants for ServerMessage values. Spacing and underscores differ between them, so
    /// copy each one exactly.
    /// </summary>
    public const string WRONG_PASSWORD = "wrong password";
    public const string UNKOWN_USERNAME = "unknown username";
    public const string USER_ALREADY_EXIST = "user already exists";

    public const string FORCE_UPGRADE = "force upgrade";
    public const string INTERNAL_ERROR = "internal error";

    public const string WRONG_USER = "wrong user";
    public const string USER_NOT_FOUND = "user_not_found";

    public const string INVALID_RECEIPT = "invalid receipt";

    public const string ENTITY_NOT_FOUND = "entity not found";

    public const string USER_HAS_NO_EMAIL = "user_has_no_email";
    public const string SENDING_EMAIL_FAILED = "cannot_send_mail";

    public const string INVALID_TEAMNAME = "invalid teamname";

    public const string EXPLICIT_CONTENT = "explicit content";

    public const string DEVICE_ALREADY_LINKED = "device already linked";

    public const string EMAIL_ALREADY_REGISTERED = "email already registered";
    public const string INVALID_EMAIL_FORMAT = "email has an invalid format";

    public string ServerMessage { get; private set; }
    public string ServerDescription { get; private set; }

    /// <summary>
    /// E.g. message "wrong password" and description "x" give: Server returned an error "wrong
    /// password" with description "x". A null field appears as empty quotes.
    /// </summary>
    internal ServerError(ServerErrorResponse response) : base("Server returned an error \"" + response.message + "\" with description \"" + response.description + "\"") {
      ServerMessage = response.message;
      ServerDescription = response.description;
    }

    internal class ServerErrorResponse {
      public string message { get; set; }
      public string description { get; set; }      
    }
  }
}
