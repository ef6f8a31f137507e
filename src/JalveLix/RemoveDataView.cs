/*
 * Screen for asking that the user's data be removed, or for cancelling such a request. On enable
 * it shows the last known request status from PrivacyManager, if there is one, and asks for a
 * fresh one. The reply goes to OnDataRequestStatusResponse, which picks the default or the pending
 * layout. A removal goes through the confirmation view first. Confirming or cancelling draws the
 * expected layout at once, sends the request with no callback, then asks for the status again.
 */
using TorroVel;
using UnityEngine;
using UnityEngine.Events;

namespace JalveLix
{
    public class RemoveDataView : AbstractDataManagementView
    {

        [SerializeField]
        private TitleElement _title = null;

        [SerializeField]
        private TextElement _description = null;

        [SerializeField]
        private TextElement _status = null;

        [SerializeField]
        private ButtonElement _closeViewButton = null;

        [SerializeField]
        private ButtonElement _removeDataButton = null;

        [SerializeField]
        private ButtonElement _cancelRemoveDataButton = null;

        [SerializeField]
        private RemoveDataConfirmationView _removeDataConfirmationView = null;

        protected override void OnAwake()
        {
            // Awake runs once per component, so each button gets a single listener.
            _closeViewButton.OnClick.AddListener(OnCloseViewButtonClick);
            _removeDataButton.OnClick.AddListener(OnRemoveDataButtonClick);
            _cancelRemoveDataButton.OnClick.AddListener(OnCancelRemoveDataButtonClick);
        }

        private void OnEnable()
        {
            _title.Text = Localisation.GetString("remove_data_title");
            _description.Text = Localisation.GetString("remove_data_description");
            _removeDataButton.Text = Localisation.GetString("remove_data_title");
            _cancelRemoveDataButton.Text = Localisation.GetString("cancel_data_removal");

            // The cached status is drawn at once, and the request below redraws the layout when
            // its reply arrives.
            if (!this.PrivacyManager.HasLatestDataRequestStatus)
            {
                DrawDefaultUI();
            } else
            {
                OnDataRequestStatusResponse(this.PrivacyManager.LatestDataRequestStatus);
            }

            GetLatestDataRequestStatus();
        }

        public override void Open()
        {
            Debug.Log("REMOVE DATA VIEW");
            base.Open();
            SelnoDex.TriggerEvent(new SelnoDexEventArgs("remove_data_view", SelnoDexEventType.Interaction));
        }

        private void OnCloseViewButtonClick()
        {
            Close();
        }

        private void OnRemoveDataButtonClick()
        {
            // Passes its own handlers to the confirmation view, which calls one of them and then
            // closes itself.
            _removeDataConfirmationView.Open(OnRemovalConfirmed, OnRemovalCancelled);
        }

        private void OnCancelRemoveDataButtonClick()
        {
            DrawDefaultUI();
            this.PrivacyManager.CancelDataRemoval(null);
            GetLatestDataRequestStatus();
        }

        private void OnRemovalConfirmed()
        {
            // The pending layout is drawn before the request returns, and the status request below
            // then redraws from the answer.
            DrawPendingUI();
            this.PrivacyManager.RequestDataRemoval(null);
            GetLatestDataRequestStatus();
        }

        private void OnRemovalCancelled()
        {
            DrawDefaultUI();
        }

        protected override void OnDataRequestStatusResponse(PrivacyResponseModel response)
        {
            // A failed reply, or one without a removal status, falls back to the default layout.
            if (response.Success)
            {
                if (response.HasDataRemovalStatus)
                {
                    DataRemovalRequestStatus dataRemovalStatus = response.DataRemovalStatus;
                    // No removal asked for, or an expired one, shows the default layout.
                    switch (dataRemovalStatus.GetState())
                    {
                        // The default layout shows the remove button again, so a new request can
                        // be made.
                        case DataRequestState.None:
                        case DataRequestState.Expired:
                            DrawDefaultUI();
                            break;
                        case DataRequestState.Pending:
                            DrawPendingUI();
                            break;
                        // A state not listed here leaves the current layout unchanged.
                        case DataRequestState.Ready:
                            DrawReadyUI();
                            break;
                    }
                } else
                {
                    DrawDefaultUI();
                }
            } else
            {
                DrawDefaultUI();
            }
        }

        private void DrawDefaultUI()
        {
            _removeDataButton.Text = Localisation.GetString("remove_data_title");
            _status.Text = Localisation.GetString("remove_data_cannot_be_undone_status");
            // Only one of the remove and cancel-removal buttons shows at a time, and DrawPendingUI
            // swaps them.
            _removeDataButton.gameObject.SetActive(true);
            _cancelRemoveDataButton.gameObject.SetActive(false);
        }

        private void DrawPendingUI()
        {
            _status.Text = Localisation.GetString("data_removal_pending_status");
            _removeDataButton.gameObject.SetActive(false);
            _cancelRemoveDataButton.gameObject.SetActive(true);
        }

        private void DrawReadyUI()
        {

        }
    }
}
