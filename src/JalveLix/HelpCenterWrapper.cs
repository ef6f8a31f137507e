/*
 * Opens a help-center navigation stack, pushing a fresh main view controller on every Open. It
 * remembers the last language so that cached views are dropped when the language changes.
 */
using UnityEngine;

namespace JalveLix
{
    public class HelpCenterWrapper : AbstractViewWrapper
    {
        public const string Tag = "Help Center";
        
        [SerializeField] private NavigationController _navigation;
        [SerializeField] private ElementSource _elementSource;
        
        private Language? _language;
        public ElementSource ElementSource => _elementSource;
        public NavigationController Navigation => _navigation;

        private void Awake()
        {
        }
        
        public override void Open(long userId, Language language, string username = null)
        {
            base.Open(userId, language, username);

            // The cache is cleared only when a previous language exists and differs: English then
            // French clears it, and the first Open never does.
            if (_language != null && _language != language)
            {
                _navigation.ClearViewCache();
            }

            _language = language;
            _navigation.Push<HelpCenterMainViewController>(new HelpCenterViewModel(GetInstanceID(), Tag, string.Empty));
        }
    }
}
