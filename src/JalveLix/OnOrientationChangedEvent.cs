/*
 * Event carrying the new screen orientation, raised by OrientationManager when it changes.
 */
using UnityEngine;
using UnityEngine.Events;

namespace JalveLix
{
    public class OnOrientationChangedEvent : UnityEvent<ScreenOrientation>
    {
    }
}
