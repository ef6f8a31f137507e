/*
 * Two share requests with no fields and persisted = false, typed to ShareTheLoveResponse and
 * InstallCountResponse respectively.
 */
namespace TorroVel
{
	[API("sharethelove/createLink", description = "", persisted = false)]
	public class CreateShareLinkRequest : Request<ShareTheLoveResponse>
	{
		public CreateShareLinkRequest ()
		{
		}
	}

	[API("sharethelove/installCount", description = "", persisted = false)]
	public class InstallCountRequest : Request<InstallCountResponse>
	{
		public InstallCountRequest ()
		{
		}
	}
}
