/*
 * Text label that shows the localised string for Key and registers with Localisation, so it is
 * rewritten when the language changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JalveLix
{
    [RequireComponent(typeof(Text))]
    public class LocalisedString : MonoBehaviour
    {
        public string Key;
        [SerializeField] private bool _caps = true;
        private Text _text;

        private void Start()
        {
            Localisation.RegisterForUpdates(this);
            _text = GetComponent<Text>();
            UpdateText();
        }

        private void OnEnable()
        {
            // On first activation this runs before Start, while _text is still unset, so SetText
            // does nothing and Start fills the text instead.
            UpdateText();
        }

        public void UpdateText()
        {
            var localized = Localisation.GetString(Key);
            SetText(localized);
        }

        public void SetText(string localized)
        {
            if (!_text) return;
            // Literal backslash-n pairs become newlines and every '>' is stripped; with _caps set,
            // the text is upper-cased unless the language is Greek.
            localized = localized.Replace("\\n", System.Environment.NewLine);
            localized = localized.Replace(">", string.Empty);
            if (_caps && Localisation.GetCurrentLanguage() != Language.EL)
            {
                localized = localized.ToUpper();
            }

            _text.text = localized;
        }
    }
}
