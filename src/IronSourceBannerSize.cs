/// <summary>
/// Banner sizes numbered 1 to 5; the tablet size is marked obsolete, so any use of it raises a
/// compiler warning.
/// </summary>
public enum IronSourceBannerSize
{
	BANNER = 1,
	LARGE_BANNER = 2,
	RECTANGLE_BANNER = 3,
	[System.Obsolete]
	TABLET_BANNER = 4,
	SMART_BANNER = 5
}
