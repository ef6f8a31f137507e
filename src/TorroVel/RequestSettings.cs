/*
 * Settings request whose constructor fills user with a fresh User, so a new instance never starts
 * with a null user.
 */
namespace TorroVel
{
	[API("game/common/settings", description = "Gets the settings from the server.")]
	public class RequestSettings : Request<Settings>
	{
		public RequestSettings ()
        {
			user = new User();
		}

		public string adConfigId{ get; set; }

		public User user{ get; set; }
	}
}
