/*
 * Names five screen positions: left, middle, right, up and down.
 */
namespace TemplateUI
{
	public enum ScreenPosition
	{
		left,
		middle,
		right,
		up,
		down
	}
}
