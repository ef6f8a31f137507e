/*
 * Shows queued popups one at a time. Each QueuePopup overload packs a title, text and optional
 * actions into a PopupInfo and enqueues it; if nothing is on screen, the next popup is dequeued
 * and shown at once. Every button press runs that button's action, then PopupDismissed clears the
 * flag and shows the next queued popup, or hides the popup root once the queue is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using ZalviZo;
using System.Collections.Generic;
using System;

namespace TemplateUI
{

	/// <summary>
	/// Which actions are non-null decides the layout: a single action shows one button, an OK
	/// action shows the two-button row, and with neither only the overlay can close the popup.
	/// </summary>
	public struct PopupInfo
	{
		public string title;
		public string text;
		public string buttonText;
		public Action singleButtonAction;
		public Action doubleButtonActionOK;
		public Action doubleButtonActionCancel;
		public Action overlayAction;

		public PopupInfo(string title, string text, string buttonText, 
			Action singleButton, Action doubleButtonOK, Action doubleButtonCancel, Action overlayAction)
		{
			this.title = title;
			this.text = text;
			this.buttonText = buttonText;
			this.singleButtonAction = singleButton;
			this.doubleButtonActionOK = doubleButtonOK;
			this.doubleButtonActionCancel = doubleButtonCancel;
			this.overlayAction = overlayAction;
		}
	}

	public class PopupManager : Singleton<PopupManager>
	{
		public GameObject popupParent;

		//Text Elements
		public Text popupTitle;
		public Text popupText;
		public Text singleButtonText;

		//Button elements
		public GameObject singleButtonParent;
		public GameObject doubleButtonParent;
		public Button singleButton;
		public Button doubleButtonOK;
		public Button doubleButtonCancel;
		public Button overlayButton;

		private Queue<PopupInfo> popupQueue;
		/// <summary>
		/// True from dequeue until a press dismisses the popup; while it is set, new entries only
		/// wait in the queue.
		/// </summary>
		private bool showingPopup = false;

		void Awake()
		{
			popupQueue = new Queue<PopupInfo>();
		}

		public void QueuePopup(string title, string text)
		{
			PopupInfo info = new PopupInfo(title, text, string.Empty, null, null, null, null);
			QueuePopup(info);
		}

		public void QueuePopup(string title, string text, Action overlayAction)
		{
			PopupInfo info = new PopupInfo(title, text, string.Empty, null, null, null, overlayAction);
			QueuePopup(info);
		}

		public void QueuePopup(string title, string text, string buttonText, Action singleButtonAction, Action overlayAction = null)
		{
			PopupInfo info = new PopupInfo(title, text, buttonText, singleButtonAction, null, null, overlayAction);
			QueuePopup(info);
		}

		public void QueuePopup(string title, string text, 
			Action doubleButtonActionOK, Action doubleButtonActionCancel, Action overlayAction = null)
		{
			PopupInfo info = new PopupInfo(title, text, string.Empty, null, doubleButtonActionOK, doubleButtonActionCancel, overlayAction);
			QueuePopup(info);
		}

		public void QueuePopup(PopupInfo info)
		{
			popupQueue.Enqueue(info);
			if (!showingPopup)
				CheckForNextPopup();

		}

		private void CheckForNextPopup()
		{
			if (popupQueue.Count > 0)
			{
				showingPopup = true;
				ShowPopup(popupQueue.Dequeue());
			}
			else
			{
				popupParent.SetActive(false);
			}
		}

		private void ShowPopup(PopupInfo info)
		{
			popupTitle.text = info.title;
			popupText.text = info.text;
			singleButtonText.text = info.buttonText;
			singleButtonParent.SetActive(info.singleButtonAction != null);
			// The two-button row depends only on the OK action, so a popup with only a cancel
			// action shows neither row.
			doubleButtonParent.SetActive(info.doubleButtonActionOK != null);

			// The same buttons are reused for every popup, so old listeners are cleared first;
			// otherwise a press would also run earlier popups' actions and call PopupDismissed
			// several times.
			singleButton.onClick.RemoveAllListeners();
			doubleButtonOK.onClick.RemoveAllListeners();
			doubleButtonCancel.onClick.RemoveAllListeners();
			overlayButton.onClick.RemoveAllListeners();

			singleButton.onClick.AddListener(() => { 
				if(info.singleButtonAction != null)
					info.singleButtonAction();
				PopupDismissed(); 
			});

			doubleButtonOK.onClick.AddListener(() => { 
				if(info.doubleButtonActionOK != null)
					info.doubleButtonActionOK();
				PopupDismissed(); 
			});

			doubleButtonCancel.onClick.AddListener(() => { 
				if(info.doubleButtonActionCancel != null)
					info.doubleButtonActionCancel();
				PopupDismissed(); 
			});

			// The overlay closes the popup when an overlay action is given, or when no button
			// action exists, so a text-only popup can still be dismissed; otherwise tapping the
			// overlay does nothing.
			if(info.overlayAction != null || (info.singleButtonAction == null && info.doubleButtonActionOK == null))
			{
				overlayButton.onClick.AddListener(() => { 
					if(info.overlayAction != null)
						info.overlayAction();
					PopupDismissed(); 
				});
			}

			popupParent.SetActive(true);
		}

		private void PopupDismissed()
		{
			showingPopup = false;
			CheckForNextPopup();
		}
	}

}
