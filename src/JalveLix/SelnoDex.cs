using System.Collections.Generic;
using TorroVel;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace JalveLix
{
	using UnityEngine;

	public class SelnoDex : MonoBehaviour
	{
		public const string Tag = "Player Hub";

		#region Serialized Fields

		[SerializeField]
		private GameObject _container;

		[SerializeField]
		private EventSystem _eventSystem;

		[SerializeField]
		private CanvasScaler _containerCanvasScaler;

		[SerializeField]
		private OrientationManager _orientationManager;
		
		[SerializeField]
		private PrivacyManager _privacyManager;

		[Header("Wrappers")]
		[SerializeField]
		private HelpCenterWrapper _helpCenter;
		
		[SerializeField]
		private TermsWrapper _terms;
		
		[SerializeField]
		private DataManagementWrapper _dataManagement;

		#endregion

		private Language _currentLanguage;
		private readonly List<AbstractViewWrapper> _viewWrappers = new List<AbstractViewWrapper>();

		private int _originalFrameRate;
		private int _originalDragThreshold;

		private static bool _loading;

		private static SelnoDex _instance;

		public static event SelnoDexEvent OnInteraction;

		#region Awake/Destroy

		private void Awake()
		{
			_loading = true;

			if (Instance != null)
			{
				Destroy(gameObject);
				return;
			}

			Instance = this;

			if (GetComponent<Dispatcher>() == null)
				gameObject.AddComponent<Dispatcher>();

			if (SelnoDexSettings.UseDontDestroyOnLoad)
				DontDestroyOnLoad(gameObject);

			if (SelnoDexSettings.CheckForOrientation)
			{
				_orientationManager.enabled = true;
				OrientationManager.OnOrientationChanged.AddListener(OnOrientationChangedHandler);
			}
			else
			{
				_orientationManager.enabled = false;
			}

			AbstractViewWrapper.OnWrapperOpened.AddListener(OnWrapperOpenedHandler);
			AbstractViewWrapper.OnWrapperClosed.AddListener(OnWrapperClosedHandler);

			_loading = false;
		}

		private void OnDestroy()
		{
			if (Instance != this)
				return;

			Instance = null;

			AbstractViewWrapper.OnWrapperOpened.RemoveListener(OnWrapperOpenedHandler);
			AbstractViewWrapper.OnWrapperClosed.RemoveListener(OnWrapperClosedHandler);
		}

		#endregion
		
		/// <summary>
		/// Summary:
		///		This is the gateway to the Help Center
		/// </summary>
		public static HelpCenterWrapper HelpCenter
		{
			get { return Instance._helpCenter; }
		}

		/// <summary>
		/// Summary:
		///     This is the gateway to the Terms of Service.
		/// </summary>
		public static TermsWrapper TermsOfService
		{
			get { return Instance._terms; }
		}
		
		/// <summary>
		/// Summary:
		///     This is the gateway to the Data Management features.
		/// </summary>
		public static DataManagementWrapper DataManagement
		{
			get { return Instance._dataManagement; }
		}
		
		private static Utils _utils;
		
		public static Utils Utils
		{
			get { return _utils ?? (_utils = new Utils()); }
		}

		/// <summary>
		/// Summary:
		///     Singleton implementation of the SelnoDex.
		/// </summary>
		public static SelnoDex Instance
		{
			get
			{
				return _instance;
			}
			private set { _instance = value; }
		}

		/// <summary>
		/// Summary:
		///     Checks if any of the SelnoDex windows are in use.
		/// </summary>
		public static bool IsOpen
		{
			get
			{
				return Instance._container.activeInHierarchy;
			}
		}
		
		#region Assorted Methods

		public delegate void SelnoDexEvent(object sender, SelnoDexEventArgs args);

		public static void TriggerEvent(SelnoDexEventArgs args)
		{
			// Invoke Change Parameters
			if (OnInteraction != null)
				OnInteraction(Instance, args);
		}

		#endregion
		
		#region Net Wrappers

		public static void Init(QueueExecutor queueExecutor)
		{
			Instance._privacyManager.Init(queueExecutor);
		}

		#endregion
		
		#region SelnoDex Interface

		private void OnWrapperOpenedHandler(AbstractViewWrapper wrapper, long userId, Language language)
		{
			_viewWrappers.Add(wrapper);
			OpenSelnoDex(userId, language);
		}

		private void OnWrapperClosedHandler(AbstractViewWrapper wrapper)
		{
			_viewWrappers.Remove(wrapper);

			if (_viewWrappers.Count == 0)
				CloseSelnoDex();
		}

		private void OpenSelnoDex(long userId, Language language, string username = null)
		{
			UpdateEventSystem();

			// If no Event System is available then don't continue
			if (EventSystem.current == null)
				return;

			UpdateCanvasScaler();

			// Set Language
			Localisation.SetLanguage(language);

			// Override values, keeping the originals only when the hub is not open yet
			if (!IsOpen) _originalFrameRate = Application.targetFrameRate;
			Application.targetFrameRate = SelnoDexSettings.FrameRate;

			// Override drag threshold so to make the UI much easier to drag on 
			// high-resolution displays.
			if (!IsOpen) _originalDragThreshold = EventSystem.current.pixelDragThreshold;
			EventSystem.current.pixelDragThreshold = Mathf.Max(
				_originalDragThreshold,
				(int)(_originalDragThreshold * Screen.dpi / 160.0f));

			// Set Event Params
			SelnoDexSettings.UserId = userId;
			SelnoDexSettings.Username = username;
			SelnoDexSettings.Language = language;

			// Activate
			if (!IsOpen)
			{
				_container.SetActive(true);

				// Trigger Interactions Event
				TriggerEvent(new SelnoDexEventArgs("main", SelnoDexEventType.SelnoDexOpen));
			}
		}

		private void CloseSelnoDex()
		{
			// Revert values
			Application.targetFrameRate = _originalFrameRate;
			EventSystem.current.pixelDragThreshold = _originalDragThreshold;

			// Trigger Interactions Event
			TriggerEvent(new SelnoDexEventArgs("main", SelnoDexEventType.SelnoDexClose));

			// Deactivate
			_container.SetActive(false);
		}

		private void UpdateCanvasScaler()
		{
			_containerCanvasScaler.matchWidthOrHeight = Screen.height > Screen.width ? 0.0f : 1.0f;
		}

		private void UpdateEventSystem()
		{
			_eventSystem.gameObject.SetActive(SelnoDexSettings.UseEventSystem);

			if (EventSystem.current == null && !SelnoDexSettings.UseEventSystem)
			{
				_eventSystem.gameObject.SetActive(true);
			}
		}

		private void OnOrientationChangedHandler(ScreenOrientation orientation)
		{
			UpdateCanvasScaler();
		}

		#endregion
	}
}
