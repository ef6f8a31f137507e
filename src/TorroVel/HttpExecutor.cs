/*
 * Contract for sending a request to a URL with body bytes and headers, returning an HttpResponse.
 */
using System.Collections.Generic;

namespace TorroVel
{
	public interface HttpExecutor
	{
		HttpResponse Request(string url, byte[] body, Dictionary<string, string> headers);
	}

}
