/*
 * Instance wrapper over CultureName.GetLanguage, with the same prefix match and fallback.
 */
namespace JalveLix
{
    public class Utils
    {
        public Language GetLanguage(string cultureName)
        {
            return CultureName.GetLanguage(cultureName);
        }
    }
}
