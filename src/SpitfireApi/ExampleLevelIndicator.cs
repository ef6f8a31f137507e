using SpitfireApi.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace SpitfireApi
{
    [RequireComponent(typeof(Text))]
    public class ExampleLevelIndicator : MonoBehaviour
    {
        private Text _levelText;

        /// <summary>
        /// Awake runs before OnEnable, so _levelText is set before first use.
        /// </summary>
        private void Awake()
        {
            _levelText = GetComponent<Text>();
        }

        /// <summary>
        /// Shows the stored level on every enable, before any fresh response arrives.
        /// </summary>
        private void OnEnable()
        {
            // grab the latest player level for the display
            UpdateLevelText(Spitfire.Instance.Get<MyGameMethods>().GameData);
        }

        private void Start()
        {
            // use this listener to get the response direct from the authority
            Spitfire.Instance.Get<MyGameMethods>().OnMyGameDataReceived += UpdateLevelText;
        }

        private void OnDestroy()
        {
            // a Spitfire already destroyed took the listener with it
            if (Spitfire.Instance != null) Spitfire.Instance.Get<MyGameMethods>().OnMyGameDataReceived -= UpdateLevelText;
        }

        private void UpdateLevelText(MyGameDataResponse myGameData)
        {
            _levelText.text = myGameData.LevelId.ToString();
        }
    }
}
