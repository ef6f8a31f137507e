/*
 * Maps Language values to culture codes and back by position in one array, so the array order must
 * match the numeric values of Language.
 */
using System;

namespace JalveLix
{
    public static class CultureName
    {
        public static readonly string[] LanguageCultureNames = new string[]
        {
            "en-us",
            "pt-br",
            "es",
            "no",
            "de",
            "fr",
            "da",
            "sv",
            "tr",
            "it",
            "nl",
            "ru",
            "pl",
            "fi",
            "el"
        };

        public static string GetCultureName(Language lang)
        {
            // There is no range check, so a value past the end of the array throws.
            return LanguageCultureNames[(int) lang];
        }

        public static Language GetLanguage(string culture)
        {
            // Prefix match against the lowered input: "PT" finds "pt-br" at index 1, and an empty
            // string matches the first entry. No match, as with "es-mx", falls back to index 0.
            var index = Array.FindIndex(
                LanguageCultureNames, c => c.StartsWith(culture.ToLower()));

            if (index < 0)
            {
                index = 0;
            }

            return (Language) Enum.Parse(typeof(Language), index.ToString());
        }
    }
}
