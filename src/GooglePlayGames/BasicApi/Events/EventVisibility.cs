/*
 * Two visibility states for an event, numbered from 1: Hidden and Revealed.
 */
namespace GooglePlayGames.BasicApi.Events
{
	public enum EventVisibility
	{
		Hidden = 1,
		Revealed,
	}
}
