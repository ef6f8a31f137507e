/*
 * Base for privacy data screens. Each one hides itself right after its own setup, comes to the
 * front when opened, and gets request status from the shared PrivacyManager through a callback
 * that subclasses implement.
 */
using UnityEngine;

namespace JalveLix
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class AbstractDataManagementView : MonoBehaviour
    {
        [SerializeField]
        protected PrivacyManager PrivacyManager = null;

        private RectTransform _rectTransform;

        private RectTransform RectTransform {
            get
            {
                // Looked up on first use and cached after that.
                return _rectTransform ?? (_rectTransform = GetComponent<RectTransform>());
            }
        }

        private void Awake()
        {
            OnAwake();
            // Runs after OnAwake, so a subclass can wire up its children before the view is hidden
            // until Open.
            gameObject.SetActive(false);
        }

        protected abstract void OnAwake();

        public virtual void Open()
        {
            gameObject.SetActive(true);
            // Moving it after its siblings makes it draw on top of them.
            RectTransform.SetAsLastSibling();
        }

        public virtual void Close()
        {
            gameObject.SetActive(false);
        }

        protected void GetLatestDataRequestStatus()
        {
            this.PrivacyManager.GetPrivacyRequestStatus(OnDataRequestStatusResponse);
        }

        protected abstract void OnDataRequestStatusResponse(PrivacyResponseModel response);
    }
}
