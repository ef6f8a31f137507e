/*
 * Callback delegates: a no-argument action, raw and typed request receivers paired with an Error,
 * and a listener taking a request type and its response.
 */
namespace TorroVel
{
	public delegate void FuncVoid();

	internal delegate void InternalRequestReceiver(string responseBody, Error error);

	public delegate void RequestReceiver<T>(T response, Error error) where T : Response;

	public delegate void ResponseListener(System.Type request, Response response);
}
