/*
 * Declares the user account requests. Most wrap a SessionUser in a property named user and are
 * typed to return a SessionUser. Login, device, Facebook login and register also send an
 * advertisingId, and auto-register and register add an acceptedTerms flag. Requests that create or
 * recover a session set requiresLogin = false, and the read requests take ids as strings.
 */
namespace TorroVel
{
	/// <summary>
	/// Besides the user it sends three flags, applicationSpecific, userTransfer and acceptedTerms,
	/// each false when left unset.
	/// </summary>
	[API("user/autoRegister", description = "Auto registers a new user.", requiresLogin = false)]
	public class RequestAutoRegister : Request<SessionUser>
	{
		public RequestAutoRegister () {}

        public SessionUser user
        {
            get;
            set;
        }

        public bool applicationSpecific
        {
            get;
            set;
        }

        public bool userTransfer
        {
            get;
            set;
        }

        public bool acceptedTerms {
            get;
            set;
        }
    }

	[API("user/device", description = "Checks if the user have registered a device that we can use.", requiresLogin = false)]
    public class RequestDeviceLogin : Request<SessionUser>
	{
        public RequestDeviceLogin()
        {
        }

        public SessionUser user {
			get;
			set;
		}

        public string advertisingId {
            get;
            set;
        }
	}

	[API("user/login", description = "Logins the user.", requiresLogin = false)]
	public class RequestLogin : Request<SessionUser>
	{
		public RequestLogin () {}

		public SessionUser user {
			get;
			set;
		}

        public string advertisingId {
            get;
            set;
        }
	}

	[API("user/loginFacebookUser", description = "Logins a facebook user.", requiresLogin = false)]
	public class RequestFacebookLogin : Request<SessionUser>
	{
		public RequestFacebookLogin() {}

		public SessionUser user {
			get;
			set;
		}

        public string advertisingId {
            get;
            set;
        }
	}

	[API("user/register", description = "Logins a facebook user.", requiresLogin = false)]
	public class RequestRegister : Request<SessionUser>
	{
		public RequestRegister() {}

		public SessionUser user {
			get;
			set;
		}

        public string advertisingId {
            get;
            set;
        }

        public bool acceptedTerms {
            get;
            set;
        }
	}

	/// <summary>
	/// Sends only the user object, with no advertisingId, unlike the login requests above.
	/// </summary>
	[API("user/resetPassword", description = "Resets a users password.", requiresLogin = false)]
	public class RequestResetPassword : Request<SessionUser>
	{
		public RequestResetPassword() {}

		public SessionUser user {
			get;
			set;
		}
	}

	/// <summary>
	/// This and the username update are the only requests here marked persisted = true.
	/// </summary>
	[API("user/updateUser", description = "Updates the user", persisted = true)]
	public class RequestUpdateUser : Request<SessionUser>
	{
		public RequestUpdateUser() {}

		public SessionUser user {
			get;
			set;
		}
	}

    [API("user/updateUsername", description = "Updates the username for a user", persisted = true)]
    public class RequestUpdateUsername : Request<SessionUser>
    {
        public RequestUpdateUsername() {}

        public SessionUser user {
            get;
            set;
        }
    }

	/// <summary>
	/// Sets neither requiresLogin nor persisted, so both take the attribute's defaults.
	/// </summary>
	[API("user/registerPushId", description = "registers a deviceToken (push id)")]
	public class RequestRegisterPushId : Request<SessionUser>
	{
		public RequestRegisterPushId() {}

		public SessionUser user {
			get;
			set;
		}
	}

	[API("user/readUsers", description = "Reads Multiple Users from the server.")]
	public class RequestReadUsers : Request<UserList>
	{
		public RequestReadUsers () {}

		public System.Collections.Generic.List<string> userIds { get; set; }
	}

	/// <summary>
	/// Takes a list of ids like RequestReadUsers but is typed to a single User rather than a
	/// UserList.
	/// </summary>
	[API("user/readOtherUser", description = "Reads one user from the server.")]
	public class RequestReadUser : Request<User>
	{
		public RequestReadUser () {}

		public System.Collections.Generic.List<string> userIds { get; set; }
	}

	/// <summary>
	/// Looks users up by Facebook ids rather than internal ids and is typed to UserList.
	/// </summary>
	[API("user/readUsersByFacebookIds", description = "return all users that match the given facebook ids")]
	public class RequestFacebookUsersById : Request<UserList>
	{
		public RequestFacebookUsersById () {}

		public System.Collections.Generic.List<string> facebookIds { get; set; }
	}

	/// <summary>
	/// First of two parameterless steps for a user image: this one is typed to UserImageUpload, the
	/// completion step to the plain Response.
	/// </summary>
	[API("user/imageUpload", description = "request upload parameters for a new user image")]
	public class RequestUserImageUpload : Request<UserImageUpload>
	{
		public RequestUserImageUpload () { }
	}

	[API("user/imageUploadComplete", description = "called when the user image upload is done")]
	public class RequestUserImageUploadComplete : Request<Response>
	{
		public RequestUserImageUploadComplete () { }
	}
}
