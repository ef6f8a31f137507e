/*
 * Adds a Unity Button and two optional icons to the title element and styles them with the generic
 * button colors. Subclasses attach click handlers in OnStart and override ApplyTheme to use their
 * own color pair. Each text and icon reference is null-checked, so a prefab may omit it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JalveLix.UI
{
    [RequireComponent(typeof(Button))]
    public abstract class ButtonElement : TitleElement
    {
        [SerializeField] protected Button _button;
        [SerializeField] protected Image _buttonIcon;
        [SerializeField] protected Image _actionIcon;

        /// <summary>
        /// The setter replaces the whole click event, which drops listeners already added, such as
        /// those a subclass attached in OnStart.
        /// </summary>
        public virtual Button.ButtonClickedEvent OnClick
        {
            get { return _button.onClick; }
            set { _button.onClick = value; }
        }

        public Image ActionIcon => _actionIcon;

        public Image ButtonIcon => _buttonIcon;

        /// <summary>
        /// The font is the title font, but the size comes from ButtonFontSize rather than
        /// TitleFontSize.
        /// </summary>
        public override void ApplyTheme()
        {
            if (_textField != null)
            {
                _textField.font = Theme.TitleFont;
                _textField.fontSize = Theme.ButtonFontSize;
                _textField.color = Theme.GenericButtonForegroundColor;
            }


            if (_buttonIcon != null)
            {
                _buttonIcon.color = Theme.GenericButtonForegroundColor;
            }

            if (_actionIcon != null)
            {
                _actionIcon.color = Theme.GenericButtonForegroundColor;
            }

            BackgroundColor = Theme.GenericButtonBackgroundColor;
        }
    }
}
