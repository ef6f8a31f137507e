/*
 * Loading indicator shown over other content. Show activates the object, cancels any pending
 * auto-hide and switches the state, which picks the message and the color pair. The error state
 * schedules Hide after five seconds. The custom-text Show appends the given text after the
 * localised loading word.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JalveLix.UI
{
    public class PreloaderElement : BaseElement
    {
        #region Private variables

        [SerializeField] private Text _loadingTextField;

        private PreloaderState _state;

        #endregion

        #region Public methods

        public void Show()
        {
            Show(PreloaderState.Loading);
        }

        public void Show(string customLoadingText)
        {
            Show(PreloaderState.Loading);
            // State has already set the plain loading text, and this overwrites it. For example,
            // the text "Articles" gives "<loading word>: Articles".
            _loadingTextField.text = $"{Localisation.GetString("loading")}: {customLoadingText}";
        }

        public void Show(PreloaderState state)
        {
            if (Theme == null)
            {
                Init();
            }

            // Cancels a Hide still pending from an earlier error, so it cannot close the newly
            // shown state.
            CancelInvoke(nameof(Hide));
            gameObject.SetActive(true);
            State(state);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        #endregion

        #region Private methods

        private void State(PreloaderState state)
        {
            _state = state;
            switch (_state)
            {
                // Hidden only clears the text and restores the loading colors; Hide is what
                // deactivates the object.
                case PreloaderState.Hidden:
                {
                    _loadingTextField.text = string.Empty;
                    BackgroundColor = Theme.PreloaderLoadingBackgroundColor;
                    _loadingTextField.color = Theme.PreloaderLoadingForegroundColor;
                    break;
                }
                case PreloaderState.Loading:
                {
                    _loadingTextField.text = Localisation.GetString("loading");
                    BackgroundColor = Theme.PreloaderLoadingBackgroundColor;
                    _loadingTextField.color = Theme.PreloaderLoadingForegroundColor;
                    break;
                }
                case PreloaderState.Error:
                {
                    _loadingTextField.text = Localisation.GetString("loading_error");
                    BackgroundColor = Theme.PreloaderErrorBackgroundColor;
                    _loadingTextField.color = Theme.PreloaderErrorForegroundColor;
                    // After 5 seconds Hide deactivates the object, unless a Show call cancels it
                    // first.
                    TriggerAutoHide(5f);
                    break;
                }
            }

        }

        private void TriggerAutoHide(float delay)
        {
            // Invoke finds the method by name. nameof keeps this call and the CancelInvoke in Show
            // pointing at Hide if Hide is renamed.
            Invoke(nameof(Hide), delay);
        }

        #endregion

        /// <summary>
        /// Resets to the loading colors, so an error color set by State is replaced whenever the
        /// theme is applied again.
        /// </summary>
        public override void ApplyTheme()
        {
            _loadingTextField.font = Theme.TitleFont;
            _loadingTextField.fontSize = Theme.BodyFontSize;
            _loadingTextField.color = Theme.PreloaderLoadingForegroundColor;
            BackgroundColor = Theme.PreloaderLoadingBackgroundColor;
        }

        public enum PreloaderState
        {
            Hidden,
            Loading,
            Error
        }
    }
}
