/*
 * Listener notified when an endpoint is found, with its details, and when one is lost, by id.
 */
namespace GooglePlayGames.BasicApi.Nearby
{
	public interface IDiscoveryListener
	{
		void OnEndpointFound(EndpointDetails discoveredEndpoint);
		void OnEndpointLost(string lostEndpointId);
	}
}
