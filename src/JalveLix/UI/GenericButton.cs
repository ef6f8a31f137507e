/*
 * Plain button styled with the title font and size, the generic element text color and the generic
 * button background. Its icons keep their own colors.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JalveLix.UI
{
    public class GenericButton : ButtonElement
    {
        public override void ApplyTheme()
        {
            if (_textField != null)
            {
                _textField.font = Theme.TitleFont;
                _textField.fontSize = Theme.TitleFontSize;
                _textField.color = Theme.GenericElementForegroundColor;
            }

            BackgroundColor = Theme.GenericButtonBackgroundColor;
        }
    }
}
