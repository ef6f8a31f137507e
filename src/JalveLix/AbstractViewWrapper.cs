/*
 * Shows and hides a wrapper panel and reports each change through two static events that every
 * wrapper shares, passing the user id and language on open.
 */
using UnityEngine;

namespace JalveLix
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class AbstractViewWrapper : MonoBehaviour
    {
        /// <summary>
        /// Because the event is static, one listener hears every wrapper, and the wrapper itself is
        /// the first argument.
        /// </summary>
        public static OnWrapperOpenedEvent OnWrapperOpened = new OnWrapperOpenedEvent();
        public static OnWrapperClosedEvent OnWrapperClosed = new OnWrapperClosedEvent();

        private RectTransform _rectTransform;

        private RectTransform RectTransform
        {
            get
            {
                return _rectTransform ?? (_rectTransform = GetComponent<RectTransform>());
            }
        }

        public virtual void Open(long userId, Language language, string username = null)
        {
            gameObject.SetActive(true);
            // Drawn last among its siblings, so it sits on top.
            RectTransform.SetAsLastSibling();

            OnWrapperOpened.Invoke(this, userId, language);
        }

        public virtual void Close()
        {
            gameObject.SetActive(false);
            OnWrapperClosed.Invoke(this);
        }
    }
}
