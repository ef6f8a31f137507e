/*
 * Holds the hub's configuration in a ScriptableObject asset and exposes it through static
 * properties that read and write one lazily found instance. The instance is loaded from Resources
 * on first access, or created with field defaults when no asset is there. The per-session user id,
 * username and language are plain statics outside the asset. The help center base URL is built
 * from a format string, the selected game and the current culture.
 */
using System.IO;
using UnityEngine;

namespace JalveLix
{
	public class SelnoDexSettings : ScriptableObject
	{
		public const string DefaultSupportEmailAddress = "support@studio.example";
		public const string TermsPageUrl = "https://www.studio.example/privacy.html";

		/// <summary>
		/// Each value's ordinal indexes GameStringId, so both lists must keep the same order and
		/// the same count of eight entries.
		/// </summary>
		public enum Game
		{
			Ruzzle,
			Wordbrain,
			Wordbrain2,
			PotionPop,
			Wordalot,
			StoryMatch,
			WordDomination,
			Mag
		}

		private static readonly string[] GameStringId =
		{
			"ruzzlegame", // Ruzzle
			"wordbrain", // Wordbrain
			"wordbrain2", // Wordbrain 2
			"potionpop", // PotionPop
			"wordalot", // Wordalot
			"storymatch", // StoryMatch
			"worddomination", // Word Domination
			"meldenix"
		};
		
		/// <summary>
		/// Static only and not serialized; SelnoDex overwrites UserId, Username and Language each
		/// time the hub opens.
		/// </summary>
		public static long UserId { get; set; }
		
		public static Language Language = Language.EN_US;
		
		public static string Username { get; set; }

		private const string SettingsFolder = "SelnoDex";
		private const string SettingsAssetName = "SelnoDexSettings";
		private const string SettingsAssetExtension = ".asset";

		private static SelnoDexSettings _instance;

		private static SelnoDexSettings Instance
		{
			get
			{
				// A destroyed Unity object also compares equal to null here, so the lookup runs
				// again in that case.
				if (_instance == null)
				{
					// First try to read contents from file
					_instance =
						Resources.Load<SelnoDexSettings>(Path.Combine(SettingsFolder, SettingsAssetName));

					// Check we didn't find it anywhere
					if (_instance == null)
					{
						// Created in memory only, holding the field initializer defaults such as
						// 60 frames per second.
						_instance = CreateInstance<SelnoDexSettings>();
					}
				}

				return _instance;
			}
		}

		#region SelnoDex Settings

		private const string ZendeskApi = "https://{0}.zendesk.com/api/v2/help_center/{1}/";

		/// <summary>
		/// No bounds check: an index outside 0 to 7 throws IndexOutOfRangeException.
		/// </summary>
		public static string GetGameStringId(int index)
		{
			return GameStringId[index];
		}

        public static string GetZendeskApiUrl()
		{
			// Fills {0} with the selected game's string id and {1} with the current culture name,
			// so a game at ordinal 1 puts the second GameStringId entry into the host name.
			return string.Format(Instance._helpCenterApiUrl, GameStringId[(int) GameId], Localisation.GetCurrentCultureName());
		}

        // {0} is the game's id, {1} the locale
        [SerializeField]
        private string _helpCenterApiUrl = ZendeskApi;

        [SerializeField]
        private Game _gameId;
        public static Game GameId
        {
            get { return Instance._gameId; }
            set { Instance._gameId = value; }
        }

        [SerializeField]
        private SelnoDexTheme _theme;
        public static SelnoDexTheme Theme
        {
            get { return Instance._theme; }
            set { Instance._theme = value; }
        }
        
        [SerializeField]
        private SelnoDexSocialSettings _socialSettings;
        public static SelnoDexSocialSettings SocialSettings
        {
            get { return Instance._socialSettings; }
            set { Instance._socialSettings = value; }
        }

        [SerializeField]
        private bool _checkForOrientation;
        public static bool CheckForOrientation
        {
            get { return Instance._checkForOrientation; }
            set { Instance._checkForOrientation = value; }
        }

        /// <summary>
        /// Applied while the hub is open, and SelnoDex restores the previous target frame rate on
        /// close.
        /// </summary>
        [SerializeField]
        private int _frameRate = 60;
        public static int FrameRate
        {
            get { return Instance._frameRate; }
            set { Instance._frameRate = value; }
        }

        [SerializeField]
        private bool _useDontDestroyOnLoad = true;
        public static bool UseDontDestroyOnLoad
        {
            get { return Instance._useDontDestroyOnLoad; }
            set { Instance._useDontDestroyOnLoad = value; }
        }

        [SerializeField]
        private bool _useEventSystem;
        public static bool UseEventSystem
        {
            get { return Instance._useEventSystem; }
            set { Instance._useEventSystem = value; }
        }

        [SerializeField]
        private string _supportEmailAddress = DefaultSupportEmailAddress;
        public static string SupportEmailAddress
        {
            get { return Instance._supportEmailAddress; }
            set { Instance._supportEmailAddress = value; }
        }

        #endregion
	}
}
