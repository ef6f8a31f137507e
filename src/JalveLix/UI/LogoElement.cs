/*
 * Logo block whose image is tinted with the logo foreground color over the logo background.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JalveLix.UI
{
    public class LogoElement : BaseElement
    {
        [SerializeField] protected Image _logoImage;


        public override void ApplyTheme()
        {
            // Image.color multiplies the sprite, so the default white leaves it unchanged.
            _logoImage.color = Theme.LogoForegroundColor;
            BackgroundColor = Theme.LogoBackgroundColor;
        }
    }
}
