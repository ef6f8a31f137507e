/*
 * Strategies for settling conflicting saved games; the members take default values counting up
 * from 0.
 */
namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum ConflictResolutionStrategy
	{
		UseLongestPlaytime,
		UseOriginal,
		UseUnmerged,
		UseManual,
		UseLastKnownGood,
		UseMostRecentlySaved,
	}
}
