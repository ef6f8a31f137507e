/*
 * Names three UI screens: main menu, game over and gameplay.
 */
namespace TemplateUI
{
	public enum UIScreen
	{
		mainMenu,
		gameOver,
		gamePlay
	}
}
