/*
 * Confirmation dialog for data removal whose texts are localised each time it is shown. Each Open
 * sets which callbacks receive the answer and raises a SelnoDex interaction event. Each of the
 * three buttons raises its own event, calls the matching callback and then closes the dialog.
 */
using UnityEngine;
using UnityEngine.Events;

namespace JalveLix
{
    public class RemoveDataConfirmationView : AbstractDataManagementView
    {
        [SerializeField]
        private TitleElement _title = null;

        [SerializeField]
        private TextElement _description = null;

        [SerializeField]
        private ButtonElement _closeViewButton = null;

        [SerializeField]
        private ButtonElement _confirmButton = null;

        [SerializeField]
        private ButtonElement _cancelButton = null;

        private System.Action _confirmCallback;
        private System.Action _cancelCallback;

        protected override void OnAwake()
        {
        }

        private void OnEnable()
        {
            // Runs when base.Open activates the object, so the texts follow the current language.
            _title.Text = Localisation.GetString("remove_data_confirmation_title");
            _description.Text = Localisation.GetString("remove_data_confirmation_description");
            _confirmButton.Text = Localisation.GetString("confirm");
            _cancelButton.Text = Localisation.GetString("cancel");

        }

        public void Open(UnityAction confirmCallback, UnityAction cancelCalback)
        {
            // Activates the view and brings it to the front before the listeners are set.
            base.Open();

            SelnoDex.TriggerEvent(new SelnoDexEventArgs("remove_data_confirmation_view", SelnoDexEventType.Interaction));

            // Listeners from an earlier Open are removed first, so only the latest callbacks run
            // and none runs twice.
            _confirmButton.OnClick.RemoveAllListeners();
            _cancelButton.OnClick.RemoveAllListeners();
            _closeViewButton.OnClick.RemoveAllListeners();

            _confirmButton.OnClick.AddListener(() =>
            {
                SelnoDex.TriggerEvent(new SelnoDexEventArgs("remove_data_confirmation_button", SelnoDexEventType.Interaction));
                // The callback runs before Close, while the dialog is still open.
                confirmCallback();
                Close();
            });

            _cancelButton.OnClick.AddListener(() =>
            {
                SelnoDex.TriggerEvent(new SelnoDexEventArgs("remove_data_cancel_button", SelnoDexEventType.Interaction));
                cancelCalback();
                Close();
            });

            _closeViewButton.OnClick.AddListener(() =>
            {
                SelnoDex.TriggerEvent(new SelnoDexEventArgs("remove_data_close_button", SelnoDexEventType.Interaction));
                // Closing the view counts as cancelling and calls the same callback.
                cancelCalback();
                Close();
            });
        }
        protected override void OnDataRequestStatusResponse(PrivacyResponseModel response)
        {
        }
    }
}
