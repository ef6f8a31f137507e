/*
 * Enums for connector failure reasons and for a data request's lifecycle, from None to Expired.
 */
namespace TorroVel
{
	public enum ConnectorErrorReason
	{
		ConnectionLost,
		ConnectionNotFound,
		SerializationError,
		DeserializationError,
		InvalidHTTPStatusCode
	}

	public enum DataRequestState
	{
		None,
		Pending,
		Ready,
		Expired
	}
}
