/*
 * Listener for data arriving from a remote endpoint, flagged reliable or not, and for that
 * endpoint disconnecting.
 */
namespace GooglePlayGames.BasicApi.Nearby
{
	public interface IMessageListener
	{
		void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);
		void OnRemoteEndpointDisconnected(string remoteEndpointId);
	}
}
