/*
 * Base response with a status string, which CachedResponse hides with its own.
 */
namespace TorroVel
{
	public class Response
	{
		public Response ()
		{
		}

		public string status {
			get;
			set;
		}
	}
}
