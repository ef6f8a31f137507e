using System;
using TorroVel;
using SpitfireApi.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace SpitfireApi
{
    [RequireComponent(typeof(Button))]
    public class ExampleSettingsRequester : MonoBehaviour
    {
        private Button _settingsRequestButton;

        private void Awake()
        {
            _settingsRequestButton = GetComponent<Button>();
        }

        private void Start()
        {
            // Each click starts a new GetSettings chain; DoSomethingWithSettings returns void, so
            // the same settings reach TurnSettingsIntoUser.
            _settingsRequestButton.onClick.AddListener(OnClick);
        }

        // example of how to handle RSG responses through Spitfire
        private void OnClick()
        {
            // call into Spitfire using RSG's promises pattern
            Spitfire.Instance.Common.GetSettings()
                // our first defined response, which receives the settings data
                .Then(DoSomethingWithSettings)
                // for a second example, we turn the settings passed into a user object
                .Then(TurnSettingsIntoUser)
                // handle any error state
                .Catch(HandleError)
                // we're done with settings here
                .Done(user => DoneWithSettings());
        }

        // example of how to do something with the settings obtained
        private void DoSomethingWithSettings(Settings setttings)
        {
            // you'd do something here with the settings object obtained
            // this example doesn't have anything approriate to it,
            // so this method is empty
        }

        // example of what you could do with a settings object
        private SessionUser TurnSettingsIntoUser(Settings setttings)
        {
            // our purpose here is only to demonstrate using Promises and chaining data
            return Spitfire.Instance.Player;
        }

        /// <summary>
        /// Gets a rejection from GetSettings or either Then step; once it returns, the chain
        /// resolves again.
        /// </summary>
        private void HandleError(Exception error)
        {
        }

        /// <summary>
        /// Runs after success or after HandleError; Done ignores the user value.
        /// </summary>
        private void DoneWithSettings()
        {
        }
    }
}
