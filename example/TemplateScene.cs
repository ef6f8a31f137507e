using System.Collections.Generic;
using TemplateUI;
using UnityEngine;
using UnityEngine.UI;
using static Example.ExampleScene;

namespace Example
{
    /// <summary>
    /// TemplateUI's part of the example scene, apart from the game: a ScreenManager with its three screens and
    /// their ScreenChangeButtons, a MenuManager with two screen prefabs and a nav bar, the PopupManager with
    /// buttons that queue popups, and the LoadingScreenManager with buttons that show and hide the spinner.
    /// </summary>
    public static class TemplateScene
    {
        public static void Build(Transform prefabs)
        {
            var canvas = new GameObject("TemplateCanvas", typeof(RectTransform), typeof(Canvas)).transform;

            // screens
            var screens = UI("Screens", canvas, typeof(ScreenManager));
            var mainMenu = UI("MainMenu", screens.transform);
            var gameOver = UI("GameOver", screens.transform);
            var gamePlay = UI("GamePlay", screens.transform);
            var gems = Label("Gems", screens.transform, "GEMS").gameObject;
            Label("GameOverTitle", gameOver.transform, "GAME OVER");
            Label("GamePlayTitle", gamePlay.transform, "PLAYING");
            ScreenButton("PlayButton", mainMenu.transform, "PLAY", UIScreen.gamePlay, null);
            ScreenButton("EndButton", gamePlay.transform, "END", UIScreen.gameOver, null);
            ScreenButton("MenuButton", gameOver.transform, "MENU", UIScreen.mainMenu, "Shop");

            // the menu of the main menu screen
            var menu = UI("Menu", mainMenu.transform, typeof(MenuManager));
            var navBar = UI("NavBar", mainMenu.transform);
            var navButton = UI("NavButton", prefabs, typeof(Image), typeof(Button), typeof(LayoutElement), typeof(NavbarButtonController));
            var navIcon = Picture("NavIcon", navButton.transform, null);
            var controller = navButton.GetComponent<NavbarButtonController>();
            controller.icon = navIcon;
            controller.selectedColor = Color.white;
            controller.unselectedColor = new Color(0.5f, 0.5f, 0.5f);
            var manager = menu.GetComponent<MenuManager>();
            manager.navBarButton = navButton;
            manager.navBarTransform = navBar.transform;
            manager.StartScreenName = "Home";
            manager.screens = new List<MenuScreen>
            {
                new MenuScreen { ScreenName = "Home", screenPrefab = MenuScreen(prefabs, "Home", "Shop"), screenIcon = Art("HomeIcon"), shownInNavBar = true },
                new MenuScreen { ScreenName = "Shop", screenPrefab = MenuScreen(prefabs, "Shop", "Home"), screenIcon = Art("ShopIcon"), shownInNavBar = true },
            };

            var screenManager = screens.GetComponent<ScreenManager>();
            screenManager.mainMenu = mainMenu;
            screenManager.gameOver = gameOver;
            screenManager.gamePlay = gamePlay;
            screenManager.GemContainer = gems;
            screenManager.mainMenuManager = manager;

            // popups
            var popups = UI("Popups", canvas, typeof(PopupManager));
            var popup = Off(UI("Popup", popups.transform));
            var overlay = Button("PopupOverlay", popup.transform, null, null);
            var single = UI("PopupSingle", popup.transform);
            var singleButton = Button("PopupButton", single.transform, null, null);
            var pair = UI("PopupPair", popup.transform);
            var popupManager = popups.GetComponent<PopupManager>();
            popupManager.popupParent = popup;
            popupManager.popupTitle = Label("PopupTitle", popup.transform, "");
            popupManager.popupText = Label("PopupText", popup.transform, "");
            popupManager.singleButtonText = Label("PopupButtonLabel", singleButton.transform, "");
            popupManager.singleButtonParent = single;
            popupManager.doubleButtonParent = pair;
            popupManager.singleButton = singleButton.GetComponent<Button>();
            popupManager.doubleButtonOK = Button("PopupOK", pair.transform, "OK", null).GetComponent<Button>();
            popupManager.doubleButtonCancel = Button("PopupCancel", pair.transform, "CANCEL", null).GetComponent<Button>();
            popupManager.overlayButton = overlay.GetComponent<Button>();
            Button("QueueNoButtonPopup", popups.transform, "POPUP", () => PopupManager.Instance.QueuePopup("NOTICE", "Tap outside to close."));
            Button("QueueOneButtonPopup", popups.transform, "POPUP 1", () => PopupManager.Instance.QueuePopup("INFO", "One button.", "GOT IT", () => Debug.Log("popup: got it")));
            Button("QueueTwoButtonPopup", popups.transform, "POPUP 2", () => PopupManager.Instance.QueuePopup("SURE?", "Two buttons.", () => Debug.Log("popup: ok"), () => Debug.Log("popup: cancel")));

            // loading spinner
            var loading = UI("Loading", canvas, typeof(LoadingScreenManager));
            var spinnerScreen = Off(UI("LoadingScreen", loading.transform));
            var spinner = Label("Spinner", spinnerScreen.transform, "LOADING");
            var loadingManager = loading.GetComponent<LoadingScreenManager>();
            loadingManager.loadingScreen = spinnerScreen;
            loadingManager.spinner = spinner.transform;
            Button("ShowSpinner", loading.transform, "SHOW SPINNER", loadingManager.ShowSpinner);
            Button("HideSpinner", loading.transform, "HIDE SPINNER", loadingManager.HideSpinner);
        }

        static void ScreenButton(string name, Transform parent, string label, UIScreen screen, string menuScreen)
        {
            var button = Button(name, parent, label, null).AddComponent<ScreenChangeButton>();
            button.screen = screen;
            button.menuScreen = menuScreen;
        }

        /// <summary>A menu screen prefab with a button that slides to the other screen.</summary>
        static GameObject MenuScreen(Transform prefabs, string name, string other)
        {
            var screen = UI(name + "Screen", prefabs, typeof(ScreenController));
            ((RectTransform)screen.transform).sizeDelta = new Vector2(1080, 1920);
            Label(name + "Title", screen.transform, name.ToUpper());
            var button = Button("To" + other, screen.transform, other.ToUpper(), null).AddComponent<MenuScreenChangeButton>();
            button.screenName = other;
            button.controller = screen.GetComponent<ScreenController>();
            return screen;
        }
    }
}
