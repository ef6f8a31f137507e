/*
 * Animates one navigation bar button between a selected look and an unselected look. Every
 * instance subscribes to one static event in Awake. SetSelected with a screen name then makes the
 * matching button aim for width 200 and the selected color, and each other button aim for width
 * 100 and the unselected color. Update eases toward those targets every frame. SetupButton assigns
 * the name and routes clicks to the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

namespace TemplateUI
{
	public class NavbarButtonController : MonoBehaviour
	{
		[HideInInspector] public string buttonScreenName;
		private Button button;
		public Image icon;

		private Image background;
		/// <summary>
		/// Shared by all buttons, so a single SetSelected call reaches each of them. OnDestroy
		/// unsubscribes, so a destroyed button is not called.
		/// </summary>
		private static Action<string> NavbarButtonClicked;

		private LayoutElement layout;
		private int targetWidth;
		private Color targetColor;

		public Color selectedColor;
		public Color unselectedColor;

		private void Awake()
		{
			NavbarButtonClicked += UpdateSelected;
			button = GetComponent<Button>();
			layout = GetComponent<LayoutElement>();
			background = GetComponent<Image>();
			targetColor = unselectedColor;
		}

		void OnDestroy()
		{
			NavbarButtonClicked -= UpdateSelected;
		}

		void Start()
		{
			
		}

		public void SetupButton(string buttonName, Sprite image, MenuManager menu)
		{
			buttonScreenName = buttonName;
			icon.sprite = image;

			button.onClick.AddListener(() => { menu.NavigationButtonPressed(buttonScreenName, false); });
		}

		public void UpdateSelected(string newName)
		{
			if (newName == buttonScreenName)
			{
				targetWidth = 200;
				targetColor = selectedColor;
			}
			else
			{
				targetWidth = 100;
				targetColor = unselectedColor;
			}
		}

		public static void SetSelected(string newName)
		{
			if(NavbarButtonClicked != null)  
				NavbarButtonClicked(newName);
		}

		void Update()
		{
			layout.preferredWidth = Mathf.Lerp(layout.preferredWidth, targetWidth, Time.deltaTime * 10.0f);
			background.color = Color.Lerp(background.color, targetColor, Time.deltaTime * 10.0f);
		}
	
	}

}
