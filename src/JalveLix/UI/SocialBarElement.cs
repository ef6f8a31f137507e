/*
 * Row of three social buttons. OnStart attaches a handler to each button. Each handler fires an
 * interaction event named after its button and then opens the matching address from the social
 * settings. The settings are read again from SelnoDexSettings on every enable, so the handlers use
 * the values current at the last enable.
 */
using UnityEngine;

namespace JalveLix.UI
{
    public class SocialBarElement : BaseElement
    {
        [SerializeField] private GenericButton _twitterButton;
        [SerializeField] private GenericButton _facebookButton;
        [SerializeField] private GenericButton _websiteButton;

        /// <summary>
        /// Unity calls OnEnable before Start, so this is set before any click handler is attached.
        /// </summary>
        private SelnoDexSocialSettings _settings;

        protected override void OnStart()
        {
            _twitterButton.OnClick.AddListener(OnTwitterClick);
            _facebookButton.OnClick.AddListener(OnFacebookClick);
            _websiteButton.OnClick.AddListener(OnWebsiteClick);
        }

        private void OnEnable()
        {
            _settings = SelnoDexSettings.SocialSettings;
        }

        private void OnTwitterClick()
        {
            SelnoDex.TriggerEvent(new SelnoDexEventArgs("Twitter", SelnoDexEventType.Interaction));
            Application.OpenURL(_settings.TwitterProfileAddress);
        }

        private void OnFacebookClick()
        {
            SelnoDex.TriggerEvent(new SelnoDexEventArgs("Facebook", SelnoDexEventType.Interaction));
            Application.OpenURL(_settings.FacebookProfileAddress);
        }

        private void OnWebsiteClick()
        {
            SelnoDex.TriggerEvent(new SelnoDexEventArgs("Website", SelnoDexEventType.Interaction));
            Application.OpenURL(_settings.WebsiteAddress);
        }

        public override void ApplyTheme()
        {
            BackgroundColor = Theme.GenericElementBackgroundColor;
        }
    }
}
