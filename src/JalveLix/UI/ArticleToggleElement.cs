/*
 * Builds an article row that expands and collapses its body text when clicked. The body is a
 * TextElement created lazily through an ElementFactory and placed as the next sibling under the
 * same parent, so the layout shows it directly below the row. Each toggle flips IsActive, fires an
 * open or close event, shows or hides the body and swaps the action icon sprite to match.
 */
using JalveLix.UI;
using UnityEngine;

namespace JalveLix.UI
{
    public class ArticleToggleElement : ButtonElement
    {
        [SerializeField] private Sprite _activeIconSprite;
        [SerializeField] private Sprite _inactiveIconSprite;

        /// <summary>
        /// Created the first time Factory is read, from the help center's element source. OnDestroy
        /// disposes it.
        /// </summary>
        private ElementFactory _factory;
        /// <summary>
        /// Cached body element; it stays null until GetArticleBodyTextElement first runs.
        /// </summary>
        private TextElement _articleBodyText;

        public bool IsActive { get; private set; }


        /// <summary>
        /// Builds the factory once, then returns the same instance on every later read.
        /// </summary>
        public ElementFactory Factory => _factory ?? (_factory = new ElementFactory(SelnoDex.HelpCenter.ElementSource));

        public string ArticleId { get; set; }

        public string CategoryId { get; set; }

        protected override void OnStart()
        {
            UpdateActionIconSprite();
            // Clicks go to the parameterless overload, which never forces the body open.
            _button.onClick.AddListener(ToggleBody);
        }

        /// <summary>
        /// The body is a sibling, not a child, so destroying this row leaves it in place. Only the
        /// reference to it is dropped.
        /// </summary>
        private void OnDestroy()
        {
            if (_factory != null)
            {
                _factory.Dispose();
            }

            _articleBodyText = null;
        }

        public TextElement GetArticleBodyTextElement()
        {
            if (_articleBodyText == null)
            {
                // Sibling index + 1 places the body right after this row. For example, a row at
                // index 4 gets its body at 5, and later rows move down. The body starts inactive
                // so it stays hidden until toggled.
                _articleBodyText = Factory.AddElement<TextElement>(transform.parent,transform.GetSiblingIndex() + 1);                
                _articleBodyText.gameObject.SetActive(false);
            }

            return _articleBodyText;
        }

        public void SetBodyText(string text)
        {
            GetArticleBodyTextElement().Text = text;
        }

        /// <summary>
        /// Closes the body without firing an event, unlike ToggleBody.
        /// </summary>
        public void HideBody()
        {
            IsActive = false;
            GetArticleBodyTextElement().gameObject.SetActive(IsActive);
            UpdateActionIconSprite();
        }

        public void ToggleBody(bool forceActive)
        {
            // forceActive true always opens the body. With false the state flips: closed becomes
            // open and open becomes closed.
            IsActive = forceActive || !IsActive;
            // The event name embeds the row's title text. For example, a row titled Refunds sends
            // Article_Refunds.
            SelnoDex.TriggerEvent(new SelnoDexEventArgs($"Article_{Text}", IsActive ? SelnoDexEventType.ArticleOpen : SelnoDexEventType.ArticleClose));
            GetArticleBodyTextElement().gameObject.SetActive(IsActive);
            UpdateActionIconSprite();
        }

        private void ToggleBody()
        {
            ToggleBody(false);
        }

        private void UpdateActionIconSprite()
        {
            _actionIcon.sprite = IsActive ? _activeIconSprite : _inactiveIconSprite;
        }

        /// <summary>
        /// Mirrors the ButtonElement theme but puts the article colors on the text, both icons and
        /// the background.
        /// </summary>
        public override void ApplyTheme()
        {
            if (_textField != null)
            {
                _textField.font = Theme.TitleFont;
                _textField.fontSize = Theme.ButtonFontSize;
                _textField.color = Theme.ArticleForegroundColor;
            }

            if (_actionIcon != null)
            {
                _actionIcon.color = Theme.ArticleForegroundColor;
            }

            if (_buttonIcon != null)
            {
                _buttonIcon.color = Theme.ArticleForegroundColor;
            }

            BackgroundColor = Theme.ArticleBackgroundColor;
        }
    }
}
