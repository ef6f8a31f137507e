/*
 * Empty spacer whose only styling is the generic element background.
 */
using UnityEngine;

namespace JalveLix.UI
{
    public class SpaceElement : BaseElement
    {
        public override void ApplyTheme()
        {
            BackgroundColor = Theme.GenericElementBackgroundColor;
        }
    }
}
