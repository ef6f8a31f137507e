/*
 * Tints its own Image with the theme's overlay color once, at Start. Later theme changes do not
 * reach it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JalveLix.UI
{
    [RequireComponent(typeof(Image))]
    public class OverlayBackground : MonoBehaviour
    {
        #region Private methods

        private void Start()
        {
            GetComponent<Image>().color = SelnoDexSettings.Theme.OverlayBackgroundColor;
        }

        #endregion
    }
}
