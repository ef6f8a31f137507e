/*
 * Body text block that styles its Unity Text with the body font, size and text color over the text
 * background. TitleElement and the button classes derive from it and reuse _textField and Text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JalveLix.UI
{
    public class TextElement : BaseElement
    {
        [SerializeField] protected Text _textField;

        public virtual string Text
        {
            get { return _textField.text; }
            set { _textField.text = value; }
        }

        /// <summary>
        /// The null check lets a prefab without a Text still get its background color.
        /// </summary>
        public override void ApplyTheme()
        {
            if (_textField != null)
            {
                _textField.font = Theme.BodyFont;
                _textField.fontSize = Theme.BodyFontSize;
                _textField.color = Theme.TextForegroundColor;
            }

            BackgroundColor = Theme.TextBackgroundColor;
        }
    }
}
