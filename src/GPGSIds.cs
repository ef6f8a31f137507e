/// <summary>
/// Holds a single compile-time string constant named for the highest-money leaderboard.
/// </summary>
public static class GPGSIds
{
	public const string leaderboard_highest_money = "YOUR_LEADERBOARD_ID";
	
}
