/*
 * Leaderboard query options for collection, starting position and time span; each enumeration is
 * numbered from 1.
 */
namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardCollection
	{
		Public = 1,
		Social
	}

	public enum LeaderboardStart
	{
		TopScores = 1,
		PlayerCentered
	}

	public enum LeaderboardTimeSpan
	{
		Daily = 1,
		Weekly,
		AllTime,
	}
}
