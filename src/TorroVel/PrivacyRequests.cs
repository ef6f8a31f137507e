/*
 * Declares the privacy requests, all typed to PrivacyResponse and all marked requiresLogin. They
 * ask for a data dump, ask for and cancel data removal, check status, and accept new terms. Only
 * the data dump request carries a field; the others send no body of their own.
 */
using Newtonsoft.Json;

namespace TorroVel
{
    [API("privacy/requestDataDump", description = "Request a data dump", requiresLogin = true)]
	public class RequestDataDumpRequest : Request<PrivacyResponse>
	{
		public RequestDataDumpRequest () { }

		/// <summary>
		/// The JSON name is fixed by the attribute, so renaming the property leaves the wire name
		/// unchanged.
		/// </summary>
		[JsonProperty(PropertyName = "email")]
		public string email {
			get; set;
		}
	}

	[API("privacy/requestDataRemoval", description = "Request to be forgotten", requiresLogin = true)]
	public class RequestDataRemovalRequest : Request<PrivacyResponse> {
		public RequestDataRemovalRequest () { }
	}

	[API("privacy/cancelDataRemoval", description = "Cancel a request to be forgotten", requiresLogin = true)]
	public class CancelDataRemovalRequest : Request<PrivacyResponse> {
		public CancelDataRemovalRequest () { }
	}

	[API("privacy/getPrivacyRequestStatus", description = "Check the status of the request for data or to be forgotten", requiresLogin = true)]
	public class GetPrivacyRequestStatusRequest : Request<PrivacyResponse> {
		public GetPrivacyRequestStatusRequest () { }
	}

    [API("privacy/acceptTermsOfService", description = "Accept a new terms of service and privacy policy", requiresLogin = true)]
	public class AcceptTermsRequest : Request<PrivacyResponse> {
		public AcceptTermsRequest () { }
	}
}
