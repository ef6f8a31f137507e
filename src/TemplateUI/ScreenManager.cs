/*
 * Switches the top-level UI between the main menu, game over and gameplay screens. ChangeScreen
 * first hides all four roots and then enables only what the requested screen needs. The gem
 * container shows on the main menu and game over screens. On the main menu, a non-empty menuScreen
 * also opens that menu page. Start opens the main menu with no page.
 */
using UnityEngine;
using ZalviZo;

namespace TemplateUI
{
	public class ScreenManager : Singleton<ScreenManager>
	{
		private UIScreen currentScreen;
		public GameObject mainMenu;
		public GameObject gameOver;
		public GameObject gamePlay;
		public GameObject GemContainer;

		public MenuManager mainMenuManager;

		void Start()
		{
			ChangeScreen(UIScreen.mainMenu, null);
		}

		void Update()
		{
	
		}

		public void ChangeScreen(UIScreen newScreen, string menuScreen)
		{
			mainMenu.SetActive(false);
			gameOver.SetActive(false);
			gamePlay.SetActive(false);
			GemContainer.SetActive(false);
			switch(newScreen)
			{

			case UIScreen.mainMenu:
				mainMenu.SetActive(true);
				GemContainer.SetActive(true);
				if(!string.IsNullOrEmpty(menuScreen))
					mainMenuManager.NavigationButtonPressed(menuScreen, true);
				break;
			case UIScreen.gameOver:
				GemContainer.SetActive(true);
				gameOver.SetActive(true);
				break;
			case UIScreen.gamePlay:
				gamePlay.SetActive(true);
				break;
			}
			currentScreen = newScreen;
		}

	}
}
