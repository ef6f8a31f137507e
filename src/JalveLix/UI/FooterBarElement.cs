/*
 * Footer block that groups a title, a body text, the social bar and the contact button, all
 * assigned as serialized children. On enable it fills the title and body from localisation, and
 * the property setters pass each through ConvertHtmlTags. ApplyTheme colors only the footer's own
 * background; the children theme themselves.
 */
using UnityEngine;

namespace JalveLix.UI
{
    public class FooterBarElement : BaseElement
    {
        [SerializeField] private TitleElement _titleText;
        [SerializeField] private TextElement _bodyText;
        [SerializeField] private SocialBarElement _socialBar;
        [SerializeField] private ContactButtonElement _contactButton;

        private void OnEnable()
        {
            TitleText = Localisation.GetString("contact_us");
            BodyText = Localisation.GetString("contact_us_description");
        }

        public string TitleText
        {
            get => _titleText.Text;
            // Conversion happens only on set, so the getter returns the converted text, not the
            // string that was passed in.
            set => _titleText.Text = value.ConvertHtmlTags();
        }

        public string BodyText
        {
            get => _bodyText.Text;
            set => _bodyText.Text = value.ConvertHtmlTags();
        }

        public SocialBarElement SocialBarElement => _socialBar;

        public ContactButtonElement ContactButtonElement => _contactButton;

        public override void ApplyTheme()
        {
            BackgroundColor = Theme.GenericElementBackgroundColor;
        }
    }
}
