/*
 * Base for each themed help center element. It requires a RectTransform, LayoutElement and Image
 * on the same object and exposes the Image's color as BackgroundColor. On Unity's Start it runs
 * the subclass hook OnStart first and then Init. Init applies the theme only when _autoApplyTheme
 * is set, so a subclass's listeners and setup are in place before fonts and colors are set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JalveLix.UI
{
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(LayoutElement))]
    [RequireComponent(typeof(Image))]
    public abstract class BaseElement : MonoBehaviour
    {
        [SerializeField] protected LayoutElement _layoutElement;
        [SerializeField] protected Image _background;
        [SerializeField] protected bool _autoApplyTheme = true;

        /// <summary>
        /// Read on every access, so each ApplyTheme call uses whatever theme SelnoDexSettings holds
        /// at that moment.
        /// </summary>
        protected SelnoDexTheme Theme => SelnoDexSettings.Theme;

        public abstract void ApplyTheme();

        private void Start()
        {
            OnStart();
            Init();
        }

        protected void Init()
        {
            if (_autoApplyTheme)
            {
                ApplyTheme();
            }
        }

        protected virtual void OnStart()
        {
        }

        public Color BackgroundColor
        {
            get => _background.color;
            set => _background.color = value;
        }
    }
}
