/*
 * Drives a privacy-controls panel. Awake wires its three buttons once, OnEnable fills the
 * localised title, description and button labels each time the panel is shown, and Open reports an
 * interaction event after the base wrapper opens. The request and remove buttons hand off to their
 * own views, while the close button closes this wrapper.
 */
using UnityEngine;

namespace JalveLix
{
    public class DataManagementWrapper : AbstractViewWrapper
    {
        [SerializeField] private TitleElement _title;
        [SerializeField] private TextElement _description;
        [SerializeField] private ButtonElement _requestDataButton;
        [SerializeField] private ButtonElement _removeDataButton;
        [SerializeField] private ButtonElement _closeWrapperButton;
        [SerializeField] private RequestDataView _requestDataView;
        [SerializeField] private RemoveDataView _removeDataView;

        private void Awake()
        {
            _requestDataButton.OnClick.AddListener(OnRequestDataButtonClick);
            _removeDataButton.OnClick.AddListener(OnRemoveDataButtonClick);
            _closeWrapperButton.OnClick.AddListener(OnCloseWrapperButtonClick);
        }

        /// <summary>
        /// This runs on every enable rather than once, so the labels pick up the current
        /// localisation each time the panel reappears.
        /// </summary>
        private void OnEnable()
        {
            _title.Text = Localisation.GetString("data_management_title");
            _description.Text = Localisation.GetString("data_management_description");

            _requestDataButton.Text = Localisation.GetString("request_data_title");
            _removeDataButton.Text = Localisation.GetString("remove_data_title");
        }

        public override void Open(long userId, Language language, string username = null)
        {
            base.Open(userId, language, username);
            
            SelnoDex.TriggerEvent(new SelnoDexEventArgs("privacy_controls_view", SelnoDexEventType.Interaction));
        }

        private void OnRequestDataButtonClick() => _requestDataView.Open();
        private void OnRemoveDataButtonClick() => _removeDataView.Open();
        private void OnCloseWrapperButtonClick() => Close();
    }
}
