/*
 * Heading text that reuses TextElement's field and Text property but styles them with the title
 * font, size and colors.
 */
namespace JalveLix.UI
{
    public class TitleElement : TextElement
    {
        public override void ApplyTheme()
        {
            // Subclasses that fall back to this override may have no label assigned.
            if (_textField != null)
            {
                _textField.font = Theme.TitleFont;
                _textField.fontSize = Theme.TitleFontSize;
                _textField.color = Theme.TitleForegroundColor;
            }

            BackgroundColor = Theme.TitleBackgroundColor;
        }
    }
}
