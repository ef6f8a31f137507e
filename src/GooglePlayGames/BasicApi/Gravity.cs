namespace GooglePlayGames.BasicApi
{
	public enum Gravity
	{
		// Common layout gravity constants
		TOP = 0x30,
		/// <summary>
		/// These are bit flags that combine with |; for example, TOP|CENTER_HORIZONTAL is 0x31.
		/// </summary>
		BOTTOM = 0x50,
		LEFT = 0x3,
		RIGHT = 0x5,
		CENTER_HORIZONTAL = 0x1
	}
}
