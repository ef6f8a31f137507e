/// <summary>
/// Tutorial tag values; NoTag is 0, the default for an unassigned field, and Any follows it.
/// </summary>
public enum TutorialTag
{
	NoTag,
	Any,
	MainBuyButton,
	ShopOpenButton,
	Drag2To1,
	Drag1ToTrack,
	Unlock1
}
