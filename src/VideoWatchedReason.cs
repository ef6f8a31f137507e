/// <summary>
/// Reasons for a watched video, with Unknown at 0 and the others counting up from there.
/// </summary>
public enum VideoWatchedReason
{
	Unknown = 0,
	DoubleSpeed,
	OfflineEarnings,
	FreeRunner
}
