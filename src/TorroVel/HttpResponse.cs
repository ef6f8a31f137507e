/*
 * Response contract exposing completion, an error flag and message, the status code and the body
 * bytes.
 */
namespace TorroVel
{
	public interface HttpResponse
	{
		bool Done { get; }
		bool Error { get; }
		string ErrorMessage { get; }
		int Status { get; }

		byte[] Body { get; }
	}
}
