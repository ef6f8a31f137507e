/*
 * Runs the data-dump request screen. On enable it draws from any cached status and then asks for
 * the latest one, the email input updates a hint as the user types, and OK sends a request. Each
 * status response goes through OnDataRequestStatusResponse, which picks the default, pending or
 * ready layout from the request state. Only the default layout shows the send button.
 */
using TorroVel;
using UnityEngine;

namespace JalveLix
{
    public class RequestDataView : AbstractDataManagementView
    {
        [SerializeField] private TitleElement _title;
        [SerializeField] private TextElement _description;
        [SerializeField] private TextElement _status;
        [SerializeField] private ButtonElement _closeViewButton;
        [SerializeField] private InputTextElement _emailInput;
        [SerializeField] private ButtonElement _sendEmailButton;

        protected override void OnAwake()
        {
            _closeViewButton.OnClick.AddListener(OnCloseViewButtonClick);
            _sendEmailButton.OnClick.AddListener(OnSendEmailButtonClick);
            // Live validation only changes the status hint; the request itself is checked again in
            // OnSendEmailButtonClick.
            _emailInput.InputField.onValueChanged.AddListener(OnInputFieldChanged);
        }

        private void OnEnable()
        {
            _title.Text = Localisation.GetString("request_data_title");

            // A cached status, if there is one, redraws the view straight away before the fresh
            // status request below is made; otherwise the default layout fills it.
            if (PrivacyManager.HasLatestDataRequestStatus)
            {
                OnDataRequestStatusResponse(PrivacyManager.LatestDataRequestStatus);
            }
            else
            {
                DrawDefaultUI();
            }

            GetLatestDataRequestStatus();
        }

        public override void Open()
        {
            base.Open();
            
            SelnoDex.TriggerEvent(new SelnoDexEventArgs("request_data_view", SelnoDexEventType.Interaction));
        }

        private void OnCloseViewButtonClick() => Close();

        private void OnSendEmailButtonClick()
        {
            // An invalid address sends nothing and only shows a red localised error. A valid one
            // logs the event, submits the request with OnDataRequestStatusResponse as the callback
            // and switches to the pending layout.
            var isValid = _emailInput.Text.IsValidEmail();

            if (isValid)
            {
                SelnoDex.TriggerEvent(new SelnoDexEventArgs("request_data_ok_button", SelnoDexEventType.Interaction));

                PrivacyManager.RequestDataDump(_emailInput.Text, OnDataRequestStatusResponse);

                DrawPendingUI();
            }
            else
            {
                SelnoDex.TriggerEvent(new SelnoDexEventArgs("request_data_invalid_ok_button", SelnoDexEventType.Interaction));

                SetStatusText($"<color=#FF0000>{Localisation.GetString("invalid_email")}</color>");
            }
        }

        private void OnInputFieldChanged(string value)
        {
            if (!value.IsValidEmail())
            {
                SetStatusText(Localisation.GetString("enter_your_email"));
            }
            else
            {
                SetStatusText(Localisation.GetString("press_ok"));
            }
        }

        protected override void OnDataRequestStatusResponse(PrivacyResponseModel response)
        {
            // Responses that failed or carry no dump status leave the current layout untouched.
            if (response.Success && response.HasDataDumpStatus)
            {
                var dataRequestStatus = response.DataDumpStatus;

                // The input shows the email stored with the request, not what the user last typed.
                _emailInput.Text = dataRequestStatus.email;

                switch (dataRequestStatus.GetState())
                {
                    // None and Expired both allow a new request, so they share the default layout
                    // with the send button shown.
                    case DataRequestState.None:
                    case DataRequestState.Expired:
                        DrawDefaultUI();
                        break;
                    case DataRequestState.Pending:
                        DrawPendingUI();
                        break;
                    case DataRequestState.Ready:
                        DrawReadyUI(dataRequestStatus.password);
                        break;
                }
            }
        }

        private void SetStatusText(string text) => _status.Text = text;

        private void DrawDefaultUI()
        {
            _description.Text = Localisation.GetString("request_data_description");
            SetStatusText(Localisation.GetString("enter_your_email"));
            _sendEmailButton.Text = Localisation.GetString("ok");
            _sendEmailButton.gameObject.SetActive(true);
        }
    
        private void DrawPendingUI()
        {
            _description.Text = Localisation.GetString("request_data_pending_description");
            SetStatusText(Localisation.GetString("your_request_is_pending_status"));
            // Hiding the send button blocks a second request while one is pending or ready.
            _sendEmailButton.gameObject.SetActive(false);
        }

        private void DrawReadyUI(string password)
        {
            _description.Text = Localisation.GetString("request_data_ready_description");
            // The request password is passed to string.Format with the localised status text, so
            // that text decides where the password appears.
            SetStatusText(string.Format(Localisation.GetString("data_ready_description_status"), password));
            _sendEmailButton.gameObject.SetActive(false);
        }
    }
}
