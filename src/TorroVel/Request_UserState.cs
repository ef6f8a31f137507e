/*
 * Declares user state and account-token requests. The write request turns any object into a JSON
 * string before storing it in userStateData, so the state travels as text inside the request. The
 * read request sets only userStateType. A generated account token can later be sent with
 * requiresLogin = false to read the user.
 */
using Newtonsoft.Json;


namespace TorroVel
{
	[API("userstate/readUserState2", description = "Reads the user state data from the server, user state type required")]
	public class RequestReadUserState2 : Request<UserStateResponse>
	{
		/// <summary>
		/// Only the type is set; userStateData stays null on a read.
		/// </summary>
		public RequestReadUserState2(string userStateType)
		{
			this.userStateType = userStateType;
		}

		public string userStateData { get; set; }
		public string userStateType { get; set; }
	}

	[API("userstate/writeUserState2", description = "Writes the user state data from the server, user state type required")]
	public class RequestWriteUserState2 : Request<UserStateResponse>
	{
		public RequestWriteUserState2(string userStateType, object userState)
		{
			this.userStateType = userStateType;
			// Serialized once with default JsonConvert settings in the constructor, so later
			// changes to userState are not reflected; a null userState yields the string "null".
			this.userStateData = JsonConvert.SerializeObject(userState);
		}

		public string userStateData { get; set; }
		public string userStateType { get; set; }
	}

	[API("user/updateOnlinePresence", description = "Updates the online presence of the user")]
	public class RequestUpdateOnlinePresence : Request<UserStateResponse>
	{
		public RequestUpdateOnlinePresence()
		{
		}
	}

    [API("user/generateAccountToken", description = "Generates a token used to migrate to a new device")]
	public class RequestGenerateAccountToken : Request<AccountTokenResponse>
    {
		public RequestGenerateAccountToken()
		{
		}
    }

    [API("user/readUserWithAccountToken", description = "Reads a user with a previouslygenerated account token", requiresLogin = false)]
	public class RequestReadUserWithAccountToken : Request<SessionUser>
    {
        public RequestReadUserWithAccountToken(string token)
        {
            this.token = token;
        }

        public string token { get; set; }
    }
}
