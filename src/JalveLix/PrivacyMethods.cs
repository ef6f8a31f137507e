/*
 * Turns each privacy operation into a request object queued on the shared QueueExecutor. The
 * PrivacyResponse and Error handed back are wrapped in a PrivacyResponseModel for the receiver. It
 * keeps no state beyond the executor, so each call is independent and results arrive only through
 * the callback.
 */
using System;
using TorroVel;
using JalveLix;
using UnityEngine;

namespace JalveLix
{
    public class PrivacyMethods
    {
        private readonly QueueExecutor _queueExecutor;

        public PrivacyMethods(QueueExecutor queueExecutor)
        {
            _queueExecutor = queueExecutor;
        }

        public void RequestDataDump(String email, Action<PrivacyResponseModel> receiver)
        {
            RequestDataDumpRequest request = new RequestDataDumpRequest
            {
                email = email
            };

            // The response type is given explicitly here, while the other methods infer it from
            // the lambda's parameter types.
            _queueExecutor.QueueRequest<PrivacyResponse>(request, (PrivacyResponse response, Error error) =>
            {
                // The model is built even when an error is reported, so receivers check Success
                // rather than assuming the call worked.
                receiver(new PrivacyResponseModel(response, error));
            });
        }

        public void RequestDataRemoval(Action<PrivacyResponseModel> receiver)
        {
            // Carries no fields, so the operation is identified by the request type alone.
            RequestDataRemovalRequest request = new RequestDataRemovalRequest();

            _queueExecutor.QueueRequest(request, (PrivacyResponse response, Error error) =>
            {
                receiver(new PrivacyResponseModel(response, error));
            });
        }

        public void CancelDataRemoval(Action<PrivacyResponseModel> receiver)
        {
            CancelDataRemovalRequest request = new CancelDataRemovalRequest();

            _queueExecutor.QueueRequest(request, (PrivacyResponse response, Error error) =>
            {
                receiver(new PrivacyResponseModel(response, error));
            });
        }

        public void GetPrivacyRequestStatus(Action<PrivacyResponseModel> receiver)
        {
            GetPrivacyRequestStatusRequest request = new GetPrivacyRequestStatusRequest();

            _queueExecutor.QueueRequest(request, (PrivacyResponse response, Error error) =>
            {                
                receiver(new PrivacyResponseModel(response, error));
            });
        }

        public void AcceptTermsOfService(Action<PrivacyResponseModel> receiver)
        {
            AcceptTermsRequest request = new AcceptTermsRequest();

            _queueExecutor.QueueRequest(request, (PrivacyResponse response, Error error) =>
            {
                receiver(new PrivacyResponseModel(response, error));
            });
        }
    }
}
