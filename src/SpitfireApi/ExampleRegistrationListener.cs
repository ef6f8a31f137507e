using TorroVel;
using System.Collections;
using SpitfireApi.Singleton;
using UnityEngine;

namespace SpitfireApi
{
    public class ExampleRegistrationListener : MonoBehaviour
    {
        /// <summary>
        /// AutoRegister(true) follows each registration-required event after the wait.
        /// </summary>
        private void Start()
        {
            // listen for a required registration
            Spitfire.Instance.User.OnRegistrationRequired += OnRegistrationRequired;
        }

        private void OnRegistrationRequired()
        {
            StartCoroutine(SimulateShowingTermsOfService());
        }

        private void OnDestroy()
        {
            // a Spitfire already destroyed took the listener with it
            if (Spitfire.Instance != null) Spitfire.Instance.User.OnRegistrationRequired -= OnRegistrationRequired;
        }

        /// <summary>
        /// Runs as a coroutine, so the three-second wait does not block frames.
        /// </summary>
        private IEnumerator SimulateShowingTermsOfService()
        {
            // imagine that the game has a Terms of Service screen and requires interaction before playing
            yield return new WaitForSeconds(3);
           // perform auto registration
            Spitfire.Instance.User.AutoRegister(true);
        }
    }
}
