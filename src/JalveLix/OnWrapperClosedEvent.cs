/*
 * Event carrying the wrapper that was just closed.
 */
using UnityEngine.Events;

namespace JalveLix
{
    public class OnWrapperClosedEvent : UnityEvent<AbstractViewWrapper>
    {
    }
}
