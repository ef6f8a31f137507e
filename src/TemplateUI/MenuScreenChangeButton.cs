/*
 * A button that, on click, asks the manager of its assigned ScreenController to show screenName,
 * with no snap.
 */
using UnityEngine.UI;
using UnityEngine;

namespace TemplateUI {

	public class MenuScreenChangeButton : MonoBehaviour {

		public string screenName;
		public ScreenController controller;
		private Button button;

		private void Awake() {
			button = GetComponent<Button>();
			button.onClick.AddListener(delegate { controller.manager.NavigationButtonPressed(screenName); });
		}
	}

}
