/*
 * Shows a terms-of-service notice. Its accept button records acceptance through the assigned
 * PrivacyManager, reports true to the callback stored by the last Open, and closes the terms view.
 * Opening with a callback delegates to the username overload for the base open and the analytics
 * event, then stores the callback.
 */
using System;
using UnityEngine;

namespace JalveLix
{
    public class TermsWrapper : AbstractViewWrapper
    {
        [SerializeField] private TitleElement _title;
        [SerializeField] private TextElement _description;
        [SerializeField] private ButtonElement _openTermsButton;
        [SerializeField] private ButtonElement _acceptTermsButton;
        [SerializeField] private PrivacyManager _privacyManager;
        private Action<bool> _acceptCallback;
        
        /// <summary>
        /// Subscriptions are forwarded straight to the PrivacyManager event, so _privacyManager
        /// must be assigned before anyone subscribes.
        /// </summary>
        public event Action OnNeedsAccepting
        {
            add { _privacyManager.OnTermsOfServiceNeedsAccepting += value; }
            remove { _privacyManager.OnTermsOfServiceNeedsAccepting -= value; }
        }

        private void Awake()
        {
            _openTermsButton.OnClick.AddListener(OnOpenTermsButtonClick);
            _acceptTermsButton.OnClick.AddListener(OnAcceptTermsButtonClick);
        }

        private void OnEnable()
        {
            _title.Text = Localisation.GetString("important_notice");
            _description.Text = Localisation.GetString("terms_description");
            _openTermsButton.Text = Localisation.GetString("terms_of_service");
            _acceptTermsButton.Text = Localisation.GetString("ok");
        }

        private void OnOpenTermsButtonClick() => OpenTermsPageUrl();

        private void OnAcceptTermsButtonClick()
        {
            if (_privacyManager != null)
            {
                _privacyManager.AcceptTermsOfService(null);
            }

            // The callback always receives true here, and acceptance is recorded before it runs.
            _acceptCallback?.Invoke(true);
            SelnoDex.TermsOfService.Close();
        }
        
        public void OpenTermsPageUrl()
        {
            SelnoDex.TriggerEvent(new SelnoDexEventArgs("terms_browser_page_from_popup", SelnoDexEventType.Interaction));

            Application.OpenURL(SelnoDexSettings.TermsPageUrl);
        }
        
        /// <summary>
        /// New players open with user id 0.
        /// </summary>
        public void OpenForNewPlayer(Language language, Action<bool> callback) => Open(0L, language, callback);
        public void Open(long userId, Language language, Action<bool> callback = null)
        {
            // Passing string.Empty makes this resolve to the username overload rather than calling
            // itself again.
            Open(userId, language, string.Empty);
            // The callback is set after opening and replaced on each call, so omitting it clears
            // any earlier one.
            _acceptCallback = callback;
        }
        
        public override void Open(long userId, Language language, string username = null)
        {
            base.Open(userId, language, username);

            SelnoDex.TriggerEvent(new SelnoDexEventArgs("terms_view", SelnoDexEventType.Interaction));
        }

        public bool HasBeenAccepted => _privacyManager.HasAcceptedTermsOfService;
    }
}
