/*
 * A ScriptableObject holding the SDK's project settings, loaded lazily by the static Instance
 * property from a Resources asset named SpitfireConfig. If that asset is missing, an in-memory
 * object with default field values is created instead. Spitfire reads it in Awake for the server
 * URL, application key, currencies, ad configuration and Facebook page, and Utils reads the
 * Android store, application name and environment from it. The nested serializable AdConfig and
 * Currency classes and the enums are the shapes edited in the inspector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SpitfireApi
{
    public class SpitfireConfig : ScriptableObject
    {
        private const string AssetName = "SpitfireConfig";
        private const string AssetExtension = "asset";
        private const string SpitfireDir = "Spitfire";
        private const string ResourcesDir = "Resources";

        /// <summary>
        /// Selects both the default server URL and which AdConfig entry GetAdConfig returns.
        /// </summary>
        [SerializeField, Tooltip("Server environment type")] SpitfireConfig.Environment _environment;
        /// <summary>
        /// Used only when IsApiUrlOverrideValid accepts it; otherwise it is silently ignored.
        /// </summary>
        [SerializeField, Tooltip("Override for API url, if set will ignore default server urls")] string _apiUrlOverride;
        [SerializeField, Tooltip("Application Key as defined on Leonardo. E.g. WordBrain = <APPLICATION_KEY>")] string _applicationKey;
        [SerializeField, Tooltip("Application name used as part of the UserAgent. E.g. WordGenius, Rumble")] string _applicationName;
        [SerializeField, Tooltip("Android only. Which store was the game installed from?")] AndroidStore _androidStore;
        [SerializeField, Tooltip("List of ad configurations per platform and server environment as defined on Leonardo")] List<AdConfig> _adConfigs;
        [SerializeField, Tooltip("List of currency Ids supported by the game. E.g. WordBrain Hints = 7")] List<Currency> _currencies;

        /// <summary>
        /// The initializer only sets the default for new objects; a saved asset keeps whatever
        /// value it serialized.
        /// </summary>
        [SerializeField, Tooltip("WebGL only. Facebook game page to redirect to if the player cancels during Facebook login")]
        string _facebookGamePageUrl = "https://www.facebook.com/meldenix";

        [SerializeField, Tooltip("Whether Spitfire should automatically or manually register the player")]
        LoginRegistrationType _registrationType;

        static SpitfireConfig _instance;

        /// <summary>
        /// A valid override wins whatever the environment. Otherwise the environment picks one of
        /// three fixed URLs, and an out-of-range enum value falls through default to the staging
        /// URL. Every returned URL ends in /api/, matching the override rule.
        /// </summary>
        public string GetServerUrl()
        {
            if (IsApiUrlOverrideValid())
                return GetApiUrlOverride();

            switch (_environment)
            {
                default:
                case Environment.Staging:
                    return "https://velrono-staging.example/api/";
                case Environment.Beta:
                    return "https://velrono-beta.example/api/";
                case Environment.Production:
                    return "https://velronogameserver.example/api/";
            }
        }

        public Environment GetEnvironment()
        {
            return _environment;
        }

        public string GetApiUrlOverride()
        {
            return _apiUrlOverride;
        }

        /// <summary>
        /// The override must be non-empty, a well-formed absolute URI, and end in /api/ (EndsWith
        /// here is case-sensitive). A value ending in /api without the trailing slash fails, and
        /// GetServerUrl falls back to the environment URL.
        /// </summary>
        private bool IsApiUrlOverrideValid()
        {
            return !string.IsNullOrEmpty(_apiUrlOverride) && Uri.IsWellFormedUriString(_apiUrlOverride, UriKind.Absolute) && _apiUrlOverride.EndsWith("/api/");
        }

        public string GetApplicationKey()
        {
            return _applicationKey;
        }

        public AndroidStore GetAndroidStore()
        {
            return _androidStore;
        }

        public string GetApplicationName()
        {
            return _applicationName;
        }

        public List<Currency> GetCurrencies()
        {
            return _currencies;
        }

        /// <summary>
        /// Returns the first entry matching both GetPlatform and the configured environment, or
        /// null when none matches. Later entries with the same pair are never used.
        /// </summary>
        public AdConfig GetAdConfig()
        {
            return _adConfigs.FirstOrDefault(adConfig => adConfig.Platform == GetPlatform() && adConfig.Environment == _environment);
        }

        private Platform GetPlatform()
        {
            return Platform.Android;
        }

        public string GetFacebookGamePageUrl()
        {
            return _facebookGamePageUrl;
        }

        public LoginRegistrationType GetRegistrationType()
        {
            return _registrationType;
        }

        /// <summary>
        /// Unity's overloaded null check also treats a destroyed object as null, so a destroyed
        /// cached instance is loaded again. A created fallback gets the first enum members as
        /// defaults: Staging, GooglePlay and Auto.
        /// </summary>
        public static SpitfireConfig Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = Resources.Load<SpitfireConfig>(AssetName);

                    if (_instance == null)
                    {
                        _instance = CreateInstance<SpitfireConfig>();
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// One ad id per platform and environment pair, read-only from code after inspector
        /// editing.
        /// </summary>
        [Serializable]
        public class AdConfig
        {
            [SerializeField] Environment _environment;
            [SerializeField] Platform _platform;
            [SerializeField] string _id;

            public Environment Environment
            {
                get { return _environment; }
            }

            public Platform Platform
            {
                get { return _platform; }
            }

            public string Id
            {
                get { return _id; }
            }
        }

        /// <summary>
        /// Pairs a currency id with the starting amount for new players, as consumed by
        /// CommerceMethods.
        /// </summary>
        [Serializable]
        public class Currency
        {
            [SerializeField, Tooltip("The currency of this wallet as defiend by Velrono")] CurrencyId _id;
            [SerializeField, Tooltip("The default amount to give to new players")] int _defaultAmount;

            public CurrencyId Id
            {
                get { return _id; }
            }

            public int DefaultAmount
            {
                get { return _defaultAmount; }
            }
        }

        [Serializable]
        public enum AndroidStore
        {
            GooglePlay,
            Amazon
        }

        /// <summary>
        /// The values are explicit, so reordering members keeps the numbers fixed. None is 0, so an
        /// unset serialized field matches no member.
        /// </summary>
        [Serializable]
        public enum CurrencyId
        {
            Coin = 1,
            Star = 2,
            IAP = 3,
            FacebookConnect = 4,
            TournamentPoints = 5,
            Ink = 6,
            Hint = 7,
            Chips = 8,
            Stamp = 9,
            Gem = 10
        }

        /// <summary>
        /// Unity serializes enums by number, so reordering these members changes what saved assets
        /// mean; 0 is Staging, the default and the GetServerUrl fallback.
        /// </summary>
        [Serializable]
        public enum Environment
        {
            Staging,
            Beta,
            Production
        }

        [Serializable]
        public enum LoginRegistrationType
        {
            Auto,
            Manual
        }

        [Serializable]
        public enum Platform
        {
            Android,
            iOS,
            Amazon,
            WebGL
        }
    }
}
