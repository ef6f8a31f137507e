/*
 * Themed wrapper around a Unity InputField that exposes its text and lets callers set the
 * alignment of the displayed text. The theme styles the field's text component like body text and
 * sets the text background.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JalveLix.UI
{
    public class InputTextElement : BaseElement
    {
        [SerializeField] protected InputField _inputField;

        public virtual string Text
        {
            get { return _inputField.text; }
            set { _inputField.text = value; }
        }

        public InputField InputField => _inputField;

        public void SetAlignment(TextAnchor alignment)
        {
            // Changes only the text component, so the placeholder's alignment stays as it is.
            _inputField.textComponent.alignment = alignment;
        }

        public override void ApplyTheme()
        {
            if (_inputField != null)
            {
                _inputField.textComponent.font = Theme.BodyFont;
                _inputField.textComponent.fontSize = Theme.BodyFontSize;
                _inputField.textComponent.color = Theme.TextForegroundColor;
            }

            BackgroundColor = Theme.TextBackgroundColor;
        }
    }
}
