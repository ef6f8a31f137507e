namespace TorroVel
{
	/// <summary>
	/// The GUI event ids that game/common/events records (sent as their number).
	/// </summary>
	public enum VelronoEventType
	{
		GuiStartup = 1,
		GuiShown = 2,
		GuiInteraction = 3,
		GuiLeft = 4,
		GuiError = 5
	}
}
