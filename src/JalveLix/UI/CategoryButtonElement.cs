/*
 * Category button that swaps the generic button colors for the category pair on its text, both
 * icons and the background, keeping the title font and button font size.
 */
namespace JalveLix.UI
{
    public class CategoryButtonElement : ButtonElement
    {
        /// <summary>
        /// Each part is null-checked, so a category prefab may lack its label or either icon.
        /// </summary>
        public override void ApplyTheme()
        {
            if (_textField != null)
            {
                _textField.font = Theme.TitleFont;
                _textField.fontSize = Theme.ButtonFontSize;
                _textField.color = Theme.CategoryForegroundColor;
            }

            if (_actionIcon != null)
            {
                _actionIcon.color = Theme.CategoryForegroundColor;
            }

            if (_buttonIcon != null)
            {
                _buttonIcon.color = Theme.CategoryForegroundColor;
            }

            BackgroundColor = Theme.CategoryBackgroundColor;
        }
    }
}
