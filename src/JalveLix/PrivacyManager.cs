/*
 * Exposes the privacy and terms-of-service calls to the rest of the program, forwarding each one
 * to PrivacyMethods and post-processing its result. Init must run first, because it creates the
 * PrivacyMethods instance and subscribes to settings responses from the queue executor. Terms
 * acceptance is kept locally in PlayerPrefs and is overwritten whenever a settings response
 * carries the matching property or an accept request returns.
 */
using System;
using TorroVel;
using JalveLix;
using UnityEngine;

namespace JalveLix
{
    public class PrivacyManager : MonoBehaviour
    {
        /// <summary>
        /// Used both as the server settings property name and as the PlayerPrefs key.
        /// </summary>
        private const String HasAcceptedTermsSettingsKey = "HasAcceptedTerms";

        private QueueExecutor _queueExecutor;
        private PrivacyMethods _privacyMethods;

        public PrivacyResponseModel LatestDataRequestStatus { get; private set; }
        
        public event Action OnTermsOfServiceNeedsAccepting;

        public void Init(QueueExecutor queueExecutor)
        {
            _queueExecutor = queueExecutor;
            _privacyMethods = new PrivacyMethods(queueExecutor);

            // Every settings response routed through the executor re-evaluates acceptance, so the
            // event can fire more than once.
            _queueExecutor.ListenToRequests(OnSettingsReceived, typeof(RequestSettings));
        }

        private void OnSettingsReceived(Type request, Response response)
        {
            Settings settings = response as Settings;
            UpdateTermsOfServiceState(settings);
        }

        private void UpdateTermsOfServiceState(Settings settings)
        {
            Settings.SettingProperty property = settings.GetProperty(HasAcceptedTermsSettingsKey);

            // When the settings lack the property, the locally stored value stands unchanged.
            if (property != null)
            {
                HasAcceptedTermsOfService = property.ToBool();
            }

            // With no subscriber, no prompt is raised, and the check runs again on the next
            // settings response.
            if (!HasAcceptedTermsOfService && OnTermsOfServiceNeedsAccepting != null)
            {
                OnTermsOfServiceNeedsAccepting();
            }
        }

        public void RequestDataDump(String email, Action<PrivacyResponseModel> receiver)
        {
            _privacyMethods.RequestDataDump(email, receiver);
        }

        public void RequestDataRemoval(Action<PrivacyResponseModel> receiver = null)
        {
            // The wrapper lets callers pass no receiver, in which case the response is dropped.
            _privacyMethods.RequestDataRemoval(
                response =>
                {
                    if (receiver != null)
                    {
                        receiver(response);
                    }
                });
        }

        public void CancelDataRemoval(Action<PrivacyResponseModel> receiver = null)
        {
            _privacyMethods.CancelDataRemoval(
                response =>
                {
                    if (receiver != null)
                    {
                        receiver(response);
                    }
                });
        }
        
        public void GetPrivacyRequestStatus(Action<PrivacyResponseModel> receiver)
        {
            _privacyMethods.GetPrivacyRequestStatus(
                response =>
                {
                    // Cached so that HasLatestDataRequestStatus becomes true after the first
                    // response.
                    LatestDataRequestStatus = response;
                    receiver(response);
                });
        }

        public void AcceptTermsOfService(Action<PrivacyResponseModel> callback = null)
        {
            // Set to true before the request is sent and then replaced by the response's Success,
            // so a failed request stores false again.
            HasAcceptedTermsOfService = true;
            
            _privacyMethods.AcceptTermsOfService(
                response =>
                {
                    HasAcceptedTermsOfService = response.Success;

                    if (callback != null)
                    {
                        callback(response);
                    }
                });
        }

        public Boolean IsInitialized()
        {
            return _queueExecutor != null;
        }

        public Boolean HasAcceptedTermsOfService
        {
            get
            {
                // With nothing stored, the fallback 0 reads as not accepted, and only a stored 1
                // counts as accepted.
                const Int32 fallback = 0;
                Int32 hasAcceptedTerms = PlayerPrefs.GetInt(HasAcceptedTermsSettingsKey, fallback);

                return hasAcceptedTerms == 1;
            }
            private set
            {
                Int32 hasAcceptedTerms = value ? 1 : 0;

                PlayerPrefs.SetInt(HasAcceptedTermsSettingsKey, hasAcceptedTerms);
            }
        }

        public Boolean HasLatestDataRequestStatus
        {
            get { return LatestDataRequestStatus != null; }
        }
    }
}
