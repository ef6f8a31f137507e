/*
 * Raises a static event when the screen orientation differs from the last one seen, checked
 * whenever this rect changes size.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace JalveLix
{
    [RequireComponent(typeof(RectTransform))]
    public class OrientationManager : UIBehaviour
    {
        public static OnOrientationChangedEvent OnOrientationChanged = new OnOrientationChangedEvent();

        /// <summary>
        /// Starts at the enum's default, so the first check fires unless the screen already reports
        /// that value.
        /// </summary>
        private ScreenOrientation _orientation;

        protected override void OnDestroy()
        {
            // Clears every listener on the shared static event, including ones other objects
            // added.
            OnOrientationChanged.RemoveAllListeners();
            base.OnDestroy();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            if (Screen.orientation != _orientation)
            {
                _orientation = Screen.orientation;
                OnOrientationChanged.Invoke(_orientation);
            }
        }
    }
}
