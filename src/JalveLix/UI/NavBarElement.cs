/*
 * Top navigation bar with a localised title and back and done buttons. Done closes the help
 * center, and back pops the help center's navigation. ApplyTheme sets the title, both button icons
 * and all three backgrounds to the navbar color pair.
 */
namespace JalveLix.UI
{
    public class NavBarElement : TitleElement
    {
        #region Private variables

        [UnityEngine.SerializeField] private GenericButton _backButton;
        [UnityEngine.SerializeField] private GenericButton _doneButton;        

        #endregion

        protected override void OnStart()
        {
            _doneButton.OnClick.AddListener(OnDoneClick);
            _backButton.OnClick.AddListener(OnBackClick);
        }

        private void OnEnable()
        {
            Text = Localisation.GetString("mag_help_center");
        }

        /// <summary>
        /// Turns off the GenericButton component and hides its icon object; ShowBackButton reverses
        /// both.
        /// </summary>
        public void HideBackButton()
        {
            _backButton.enabled = false;
            _backButton.ButtonIcon.gameObject.SetActive(false);
        }

        public void ShowBackButton()
        {
            _backButton.enabled = true;
            _backButton.ButtonIcon.gameObject.SetActive(true);
        }

        private void OnDoneClick()
        {
            SelnoDex.HelpCenter.Close();
        }

        private void OnBackClick()
        {
            SelnoDex.HelpCenter.Navigation.Pop();
        }

        public override void ApplyTheme()
        {
            // _textField is used without a null check, unlike the base ApplyTheme, so the prefab
            // must assign it.
            _textField.font = Theme.TitleFont;
            _textField.fontSize = Theme.TitleFontSize;

            var color = Theme.NavbarForegroundColor;
            // These chained assignments give the title text and both icons the foreground color,
            // then give both buttons and the bar the background color.
            _doneButton.ButtonIcon.color = _backButton.ButtonIcon.color = _textField.color = color;

            color = Theme.NavbarBackgroundColor;
            _doneButton.BackgroundColor = _backButton.BackgroundColor = BackgroundColor = color;
        }
    }
}
