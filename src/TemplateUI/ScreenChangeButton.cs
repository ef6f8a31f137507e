/*
 * On Awake, wires this button's click to ask ScreenManager to switch to the configured screen and
 * menu screen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TemplateUI
{
	public class ScreenChangeButton : MonoBehaviour
	{
		public UIScreen screen;
		public string menuScreen;
		private Button button;

		private void Awake()
		{
			button = GetComponent<Button>();
			button.onClick.AddListener(() => { ScreenManager.Instance.ChangeScreen(screen, menuScreen); });
		}
	}

}
