/*
 * Button that opens the device's mail client with a pre-filled support email. Its label comes from
 * localisation each time it is enabled. OnStart wires the click to OpenEmail, which builds the
 * recipient, subject and body, fires an interaction event and opens a mailto URL.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JalveLix.UI
{
    public class ContactButtonElement : ButtonElement
    {
        protected override void OnStart()
        {
            OnClick.AddListener(OnContactClick);
        }

        private void OnEnable()
        {
            // Runs on every enable, so the label follows the current language whenever the panel
            // is shown again.
            Text = Localisation.GetString("send_email");
        }

        #region Private methods

        private void OnContactClick()
        {
            OpenEmail();
        }

        private void OpenEmail()
        {
            var targetAddress = SelnoDexSettings.SupportEmailAddress;

            // If the configured address is not a valid email, a fixed fallback address is used
            // instead.
            if(!targetAddress.IsValidEmail())
            {
                targetAddress = "support@helpdesk.example";
            }

            var deviceInfo = $"{SystemInfo.deviceModel} - {SystemInfo.operatingSystem} [{Application.systemLanguage.ToString()}]";
            var subject = Localisation.GetString("support_email_subject");
            // With no username this section is a single newline. Otherwise it adds a Username line
            // followed by a blank line.
            var usernameBody = SelnoDexSettings.Username.IsNullOrEmpty() ? "\n" : $"Username: {SelnoDexSettings.Username}\n\n";
            // The body puts game id, user id, app version, culture and device info on separate
            // lines, then the localised body text. It is escaped here, while the subject is
            // escaped when the URL is built.
            var body = $"G:{SelnoDexSettings.GetGameStringId((int) SelnoDexSettings.GameId)}\n U:{SelnoDexSettings.UserId}\n V:{Application.version}\n L:{Localisation.GetCurrentCultureName()}\n D:{deviceInfo}\n{usernameBody}{Localisation.GetString("support_email_body")}\n\n".Escape();

            SelnoDex.TriggerEvent(new SelnoDexEventArgs("Contact", SelnoDexEventType.Interaction));
            // The mailto URL carries the recipient, then the subject and body as query parameters.
            Application.OpenURL($"mailto:{targetAddress}?subject={subject.Escape()}&body={body}");
        }

        #endregion

        /// <summary>
        /// Styles only the text and background; the icons keep their own colors.
        /// </summary>
        public override void ApplyTheme()
        {
            if (_textField != null)
            {
                _textField.font = Theme.TitleFont;
                _textField.fontSize = Theme.ButtonFontSize;
                _textField.color = Theme.GenericButtonForegroundColor;
            }

            BackgroundColor = Theme.GenericButtonBackgroundColor;
        }
    }
}
