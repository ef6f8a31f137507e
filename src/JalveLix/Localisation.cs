/*
 * Holds one language's strings in a static key lookup read from an XML text resource, and pushes
 * them to registered UI labels. Reading a string before any language is chosen sets one from the
 * system language. Changing the language reloads the lookup, rewrites every registered
 * LocalisedString and then raises OnLocalisationChanged. Dispose resets all of this, so the next
 * read chooses the system language again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using SystemLanguage = UnityEngine.SystemLanguage;

namespace JalveLix
{
    public class OnLocalisationChangedEvent : UnityEvent<Language>
    {
    }

    public static class Localisation
    {
        public const string DefaultLocalisationFolder = "SelnoDexDefault/Localisation";

        private const string LineBreak = "{BR}";
        private const string NameKey = "name";

        public static OnLocalisationChangedEvent OnLocalisationChanged = new OnLocalisationChangedEvent();

        /// <summary>
        /// Filled by RegisterForUpdates; entries are only cleared by Dispose.
        /// </summary>
        private static ArrayList _localisedStrings = new ArrayList();
        /// <summary>
        /// Maps each key to its text for the current language only.
        /// </summary>
        private static Dictionary<string, string> _lookUp = new Dictionary<string, string>();
        private static bool _hasLanguageSet;
        private static Language _language;

        public static void Dispose()
        {
            // This also drops listeners that other code added.
            OnLocalisationChanged.RemoveAllListeners();
            _localisedStrings.Clear();
            _lookUp.Clear();
            _hasLanguageSet = false;
        }

        public static Language GetCurrentLanguage()
        {
            SetSystemLanguageIfNone();
            return _language;
        }

        public static void SetLanguage(Language language)
        {
            // Setting the same language again, once one is set, causes no reload and no event.
            if (_language == language && _hasLanguageSet) return;
            // Set before LoadXml because LoadXml and UpdateUI reach GetCurrentLanguage and
            // GetString, which would call SetLanguage again if the flag were still false.
            _hasLanguageSet = true;
            _language = language;
            LoadXml();
            UpdateUI();
            OnLocalisationChanged.Invoke(language);
        }

        public static void RegisterForUpdates(LocalisedString localisedString)
        {
            _localisedStrings.Add(localisedString);
        }

        public static bool ContainsKey(string key)
        {
            if (key.IsNullOrEmpty()) return false;
            SetSystemLanguageIfNone();
            if (_lookUp == null)
                return false;
            if (_lookUp.ContainsKey(key))
                return true;
            return _lookUp.ContainsKey(key);
        }

        public static string GetString(string key)
        {
            SetSystemLanguageIfNone();
            if (key.IsNullOrEmpty()) return string.Empty;
            // A missing key comes back unchanged, so the caller shows the key as text.
            return ContainsKey(key) ? _lookUp[key] : key;
        }

        public static string GetUpperCaseString(string key)
        {
            return GetString(key).ToUpper();
        }

        public static string GetCurrentCultureName()
        {
            return CultureName.GetCultureName(GetCurrentLanguage());
        }

        public static Language ToLanguage(string culture)
        {
            for (var i = 0; i < CultureName.LanguageCultureNames.Length; i++)
            {
                // Uses the same prefix rule as CultureName.GetLanguage and stops at the first
                // match; no match gives EN_US.
                if (!CultureName.LanguageCultureNames[i].StartsWith(culture.ToLower())) continue;
                return (Language) Enum.Parse(typeof(Language), i.ToString());
            }

            return Language.EN_US;
        }

        public static Language GetLanguageFromSystem()
        {
            // Only these languages are recognised, and any other, such as Chinese, gives EN_US;
            // Portuguese maps to PT_BR.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Danish:
                    return Language.DA;
                case SystemLanguage.Dutch:
                    return Language.NL;
                case SystemLanguage.English:
                    return Language.EN_US;
                case SystemLanguage.Finnish:
                    return Language.FI;
                case SystemLanguage.French:
                    return Language.FR;
                case SystemLanguage.German:
                    return Language.DE;
                case SystemLanguage.Greek:
                    return Language.EL;
                case SystemLanguage.Italian:
                    return Language.IT;
                case SystemLanguage.Norwegian:
                    return Language.NO;
                case SystemLanguage.Polish:
                    return Language.PL;
                case SystemLanguage.Portuguese:
                    return Language.PT_BR;
                case SystemLanguage.Russian:
                    return Language.RU;
                case SystemLanguage.Spanish:
                    return Language.ES;
                case SystemLanguage.Swedish:
                    return Language.SV;
                case SystemLanguage.Turkish:
                    return Language.TR;
                default:
                    return Language.EN_US;
            }
        }

        private static void SetSystemLanguageIfNone()
        {
            if (!_hasLanguageSet)
            {
                SetLanguage(GetLanguageFromSystem());
            }
        }

        private static void LoadXml()
        {
            // Example: Language.DE loads the resource "SelnoDexDefault/Localisation/de", given
            // without a file extension.
            var defaultUri = string.Format("{0}/{1}", DefaultLocalisationFolder, GetCurrentCultureName());
            var asset = Resources.Load(defaultUri, typeof(TextAsset)) as TextAsset;

            // With no resource, or an empty one, the lookup keeps whatever was loaded before.
            if (asset == null || asset.text.IsNullOrEmpty()) return;

            var xmlAsset = new XmlDocument();
            // No external entities or DTDs are fetched while parsing.
            xmlAsset.XmlResolver = null;
            xmlAsset.LoadXml(asset.text);
            var xmlRootNode = xmlAsset.DocumentElement;
            // Cleared only after the new text parses; malformed XML throws before this point and
            // leaves the old strings.
            _lookUp.Clear();

            // Only direct children of the root are read, and a child counts only if it has a name
            // attribute.
            foreach (XmlNode node in xmlRootNode.ChildNodes)
            {
                if (node.Attributes == null || node.Attributes[NameKey] == null) continue;
                // For a repeated name the first entry wins.
                if (_lookUp.ContainsKey(node.Attributes[NameKey].Value))
                    continue;

                var value = node.InnerText;
                // "{BR}" becomes a newline, then escape sequences such as \n or \t become their
                // characters; an unrecognised escape makes Regex.Unescape throw.
                value = value.Replace(LineBreak, Environment.NewLine);
                value = Regex.Unescape(value);
                _lookUp.Add(node.Attributes[NameKey].Value, value);
            }
        }

        private static void UpdateUI()
        {
            foreach (LocalisedString unit in _localisedStrings)
            {
                // Uses Unity's null check, so labels destroyed since they registered are skipped.
                if (unit == null)
                    continue;
                var localized = GetString(unit.Key);
                // An empty translation falls back to the key.
                unit.SetText(!localized.IsNullOrEmpty() ? localized : unit.Key);
            }
        }
    }
}
