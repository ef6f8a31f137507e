/*
 * Event carrying the opened wrapper, its user id and its language.
 */
using UnityEngine.Events;

namespace JalveLix
{
    public class OnWrapperOpenedEvent : UnityEvent<AbstractViewWrapper, long, Language>
    {
    }
}
