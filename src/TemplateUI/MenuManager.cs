/*
 * Builds every menu screen from its prefab under this transform at Start, and can add a nav bar
 * button for each flagged screen. It shows one screen by sending every ScreenController a target
 * position: left, middle or right. Awake must create the controller list before Start fills it.
 * CreateScreens must run before the nav bar check, because it can turn showNavBar off. Navigation
 * requests come in through NavigationButtonPressed, which moves the screens and marks the pressed
 * button as selected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TemplateUI {

	[System.Serializable]
	public class MenuScreen {
		public string ScreenName;
		public GameObject screenPrefab;
		public Sprite screenIcon;
		public bool shownInNavBar;
	}

	public class MenuManager : MonoBehaviour {

		public GameObject navBarButton;
		public Transform navBarTransform;

		public string StartScreenName;
		public List<MenuScreen> screens;

		/// <summary>
		/// Holds the controllers in the same order as screens, so an index in this list matches an
		/// index in screens.
		/// </summary>
		private List<ScreenController> screenControllers;
		private Transform screenParent;
		private int currentScreenId = 1;
		public bool showNavBar = true;

		private void Awake() {
			screenParent = transform;
			screenControllers = new List<ScreenController>();
		}

		private void Start() {
			CreateScreens();
			if (showNavBar) {
				CreateNavbarButtons();
			} else {
				navBarTransform.gameObject.SetActive (false);
			}
			SetScreenPositions(StartScreenName, true);
		}

		private void CreateScreens() {
			int navBarButtonCount = 0;
			int i = 0;
			foreach (MenuScreen screen in screens) {
				GameObject screenObject = Instantiate(screen.screenPrefab);
				screenObject.transform.SetParent(screenParent, false);

				// Each screen prefab needs a ScreenController on its root object. Each controller
				// is given this manager so its buttons can call back.
				screenControllers.Add(screenObject.gameObject.GetComponent<ScreenController>());
				screenControllers[i].manager = this;

				if (screen.shownInNavBar) {
					navBarButtonCount++;
				}
				i++;
			}

			// With fewer than two nav screens the flag turns false, and Start, which reads the
			// flag after this call, hides the nav bar.
			if (navBarButtonCount < 2) {
				showNavBar = false;
			}
		}

		private void CreateNavbarButtons() {
			foreach (MenuScreen screen in screens) {
				if (screen.shownInNavBar) {
					GameObject temp_btn = Instantiate<GameObject>(navBarButton);
					temp_btn.GetComponent<NavbarButtonController>().SetupButton(screen.ScreenName, screen.screenIcon, this);
					temp_btn.transform.SetParent(navBarTransform, false);
				}
			}

			if (showNavBar) {
				NavbarButtonController.SetSelected(StartScreenName);
			}
		}

		public void NavigationButtonPressed(string screenName, bool snap = false) {
			SetScreenPositions(screenName, snap);
			if (showNavBar) {
				NavbarButtonController.SetSelected(screenName);
			}
		}

		/// <summary>
		/// Screens are matched by whether the instantiated object's name contains screenName.
		/// Screens before the match go left, the match goes to the middle, and later screens go
		/// right. If nothing matches, every screen goes left and the stored id becomes -1.
		/// </summary>
		private void SetScreenPositions(string screenName, bool snap) {
			// This local hides the field of the same name. The field still holds the previous
			// screen until the end of the method, so the second loop can compare the old and new
			// ids.
			int currentScreenId = -1;
			int i = -1;
			foreach (ScreenController controller in screenControllers) {
				i++;
				if (controller.name.Contains(screenName)) {
					controller.SetTargetPosition(ScreenPosition.middle, snap);
					currentScreenId = i;
				} else if (currentScreenId == -1) {
					controller.SetTargetPosition(ScreenPosition.left, snap);
				} else {
					controller.SetTargetPosition(ScreenPosition.right, snap);
				}
			}

			i = -1;
			foreach (ScreenController scrCon in screenControllers) {
				i++;
				// Since && binds tighter than ||, this is (neither old nor new screen) || snap.
				// The screen being left and the one being shown keep their animated move, and
				// every other screen jumps at once.
				if (i != this.currentScreenId && i != currentScreenId || snap) {
					scrCon.SnapToTargetPosition();
				}
			}
			this.currentScreenId = currentScreenId;
		}
	}

}
