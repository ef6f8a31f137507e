/*
 * Holds the server-sent client settings in persistence and serves typed lookups of their key/value
 * properties. GetSettings, run on login, fetches settings for the current player and ad config,
 * stores them and raises OnSettingsReceived. Property lookups go through a dictionary built lazily
 * from the stored settings and cached until new settings are stored, which clears it. Every getter
 * returns the caller's default when the key or the settings are absent, but may throw when a value
 * present does not parse as the requested type.
 */
using System;
using System.Collections.Generic;
using TorroVel;
using Newtonsoft.Json;
using RSG;

namespace SpitfireApi
{
    public class CommonMethods
    {
        private const string Tag = "Common";
        private const string ClientSettingsKey = "client_settings";

        /// <summary>
        /// A plain delegate field rather than an event, so assigning with = replaces any earlier
        /// handler.
        /// </summary>
        public Action<Settings> OnSettingsReceived;

        private readonly Spitfire _spitfire;
        private readonly CommonRequests _commonRequests;
        private readonly SpitfireConfig.AdConfig _adConfig;

        /// <summary>
        /// Cache of the stored properties; cleared by the Settings setter so the next read rebuilds
        /// it.
        /// </summary>
        private Dictionary<string, string> _clientProperties;

        public CommonMethods(Spitfire spitfire, CommonRequests commonRequests, SpitfireConfig.AdConfig adConfig)
        {
            _spitfire = spitfire;
            _commonRequests = commonRequests;
            _adConfig = adConfig;
        }

        public void InitializeOnLogin(SessionUser sessionUser, LoginType loginType)
        {
            GetSettings();
        }

        public int GetClientProperty(string key, int def)
        {
            var clientProperties = ClientProperties;
            // int.Parse throws FormatException when the stored text is not a whole number, rather
            // than falling back to the default.
            if (clientProperties != null && clientProperties.ContainsKey(key)) return int.Parse(clientProperties[key]);
            return def;
        }

        public int? GetClientProperty(string key, int? def)
        {
            var clientProperties = ClientProperties;
            // A nullable default lets callers tell a missing key (null) from a stored value.
            if (clientProperties != null && clientProperties.ContainsKey(key)) return int.Parse(clientProperties[key]);
            return def;
        }

        public string GetClientProperty(string key, string def)
        {
            var clientProperties = ClientProperties;
            if (clientProperties != null && clientProperties.ContainsKey(key)) return clientProperties[key];
            return def;
        }

        /// <summary>
        /// An int, string, bool or array default picks the matching non-generic overload, so this
        /// JSON path is only used for other types.
        /// </summary>
        public T GetClientProperty<T>(string key, T def)
        {
            var clientProperties = ClientProperties;
            if (clientProperties != null) {
                // For example key "limits" first looks for "limits@android"; only if that is
                // absent is the plain key used.
                var platformKey = key + "@android";
                if (clientProperties.ContainsKey(platformKey)) return JsonConvert.DeserializeObject<T>(clientProperties[platformKey]);
                if (clientProperties.ContainsKey(key)) return JsonConvert.DeserializeObject<T>(clientProperties[key]);
            }
            return def;
        }

        public int[] GetClientProperty(string key, int[] def)
        {
            var clientProperties = ClientProperties;
            if (clientProperties != null && clientProperties.ContainsKey(key)) {
                var results = new List<int>();
                // "1,2,3" gives [1, 2, 3]; spaces and empty parts are not skipped, so "1,,2" makes
                // int.Parse throw.
                foreach (var s in clientProperties[key].Split(new[] { "," }, StringSplitOptions.None)) results.Add(int.Parse(s));
                return results.ToArray();
            }
            return def;
        }

        public string[] GetClientProperty(string key, string[] def)
        {
            var clientProperties = ClientProperties;
            // Empty parts are kept, so "a,,b" gives three entries with an empty middle one.
            if (clientProperties != null && clientProperties.ContainsKey(key)) return clientProperties[key].Split(new[] { "," }, StringSplitOptions.None);
            return def;
        }

        public bool GetClientProperty(string key, bool def)
        {
            var clientProperties = ClientProperties;
            // Accepts "true" or "false" in any letter case; any other text makes Convert.ToBoolean
            // throw.
            if (clientProperties != null && clientProperties.ContainsKey(key)) return Convert.ToBoolean(clientProperties[key]);
            return def;
        }

        private Dictionary<string, string> ClientProperties
        {
            get
            {
                if (_clientProperties != null) return _clientProperties;

                // A null result is not cached, so a later call tries again once persistence or
                // settings exist.
                if (_spitfire.Persistence == null) return null;

                var settings = Settings;
                if (settings == null || settings.properties == null) {
                    Utils.Log(Tag, "No persisted client settings");
                    return null;
                }

                var dictionary = new Dictionary<string, string>();
                foreach (var property in settings.properties) {
                    // Entries with a null or empty key are skipped; a key that repeats makes
                    // Dictionary.Add throw ArgumentException.
                    if (property != null && !string.IsNullOrEmpty(property.key)) dictionary.Add(property.key, property.value);
                }

                return _clientProperties = dictionary;
            }
        }

        public List<Settings.BannerCampaign> BannerCampaigns
        {
            get
            {
                var settings = Settings;
                if (settings == null) {
                    Utils.Log(Tag, "No persisted client settings");
                    return null;
                }

                return settings.bannerCampaigns;
            }
        }

        public string AdConfig
        {
            get
            {
                var settings = Settings;
                if (settings == null) {
                    Utils.Log(Tag, "Common - No persisted client settings");
                    return null;
                }
                return settings.adConfig;
            }
        }

        private Settings Settings
        {
            get
            {
                return _spitfire.Persistence.Get<Settings>(ClientSettingsKey, null);
            }
            set
            {
                _spitfire.Persistence.Put(ClientSettingsKey, value);
                // New settings make the cached dictionary stale, so it is dropped here and rebuilt
                // on next access.
                _clientProperties = null;
            }
        }

        public IPromise<Settings> GetSettings()
        {
            // Null when no ad config was supplied, and then sent as null in the request.
            var adConfigId = _adConfig != null ? _adConfig.Id : null;
            // Settings are stored, which also clears the property cache, before OnSettingsReceived
            // runs, so handlers read the new values.
            return _commonRequests.Settings(_spitfire.Player, adConfigId).Then(settings => Settings = settings).Then(settings => { TriggerOnSettingsReceived(settings); });
        }

        private void TriggerOnSettingsReceived(Settings settings)
        {
            if (OnSettingsReceived != null) OnSettingsReceived(settings);
        }
    }
}
