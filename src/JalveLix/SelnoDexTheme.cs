/*
 * Holds the help center's visual settings as a Unity asset: two fonts, three font sizes and a
 * background and foreground color pair for each kind of UI element. Every setting is a serialized
 * private field, so it can be edited on the asset in the Editor. The public properties expose the
 * settings to the element classes, which reach the active instance through SelnoDexSettings.Theme
 * in their ApplyTheme overrides. Only the two fonts have setters. The colors and sizes have no
 * setters here, and the field initializers are the defaults a newly created asset starts with.
 */
using System;
using JalveLix.UI;
using UnityEngine;

namespace JalveLix
{
    [Serializable]
    public class SelnoDexTheme : ScriptableObject
    {

        #region Settings names
        /// <summary>
        /// Folder, base name and extension of the theme asset, kept as separate strings.
        /// </summary>
        public const string ThemeFolder = "Themes";
        public const string ThemeAssetName = "SelnoDexTheme";
        public const string ThemeAssetExtension = ".asset";
        /// <summary>
        /// Project-relative font file paths for the title and body fonts. They are plain strings,
        /// and nothing in this class loads them into _titleFont or _bodyFont.
        /// </summary>
        public const string TitleFontFile = "Assets/Libraries/SelnoDex/Fonts/MAG-Medium.ttf";
        public const string BodyFontFile = "Assets/Libraries/SelnoDex/Fonts/Brandon_reg.otf";
        #endregion

        #region Private variables
        /// <summary>
        /// Both fonts are null by default. Elements copy them straight into Text.font with no
        /// fallback.
        /// </summary>
        [SerializeField] private Font _titleFont;
        [SerializeField] private Font _bodyFont;

        /// <summary>
        /// Colors come in background and foreground pairs for each element kind. Color(r, g, b)
        /// takes channels from 0 to 1 with alpha 1, so 0.85f is about 217 of 255, a light grey.
        /// </summary>
        [SerializeField] private Color _genericElementBackgroundColor = new Color(0.85f, 0.85f, 0.85f);
        [SerializeField] private Color _genericElementForegroundColor = new Color(0.19f, 0.19f, 0.19f);

        [SerializeField] private Color _genericButtonBackgroundColor = Color.white;
        [SerializeField] private Color _genericButtonForegroundColor = new Color(0.19f, 0.19f, 0.19f);

        [SerializeField] private Color _categoryBackgroundColor = new Color(0.06f, 0.18f, 0.2f);
        [SerializeField] private Color _categoryForegroundColor = new Color(0.84f, 0.89f, 0.91f);

        [SerializeField] private Color _articleBackgroundColor = new Color(0.31f, 0.2f, 0.35f);
        [SerializeField] private Color _articleForegroundColor = new Color(0.86f, 0.83f, 0.88f);

        [SerializeField] private Color _titleBackgroundColor = new Color(0.3f, 0.3f, 0.3f);
        [SerializeField] private Color _titleForegroundColor = Color.white;

        [SerializeField] private Color _textBackgroundColor = new Color(0.85f, 0.85f, 0.85f);
        [SerializeField] private Color _textForegroundColor = new Color(0.3f, 0.3f, 0.3f);

        [SerializeField] private Color _logoBackgroundColor = new Color(0.49f, 0.49f, 0.49f);
        [SerializeField] private Color _logoForegroundColor = Color.white;

        [SerializeField] private Color _navbarForegroundColor = Color.white;
        [SerializeField] private Color _navbarBackgroundColor = new Color(0.19f, 0.19f, 0.19f);

        /// <summary>
        /// The preloader has two pairs: one for loading and one for errors. PreloaderElement.State
        /// chooses between them.
        /// </summary>
        [SerializeField] private Color _preloaderLoadingBackgroundColor = new Color(0.2f, 0.2f, 0.2f);
        [SerializeField] private Color _preloaderLoadingForegroundColor = new Color(0.55f, 0.55f, 0.55f);
        [SerializeField] private Color _preloaderErrorBackgroundColor = new Color(0.82f, 0.2f, 0.2f);
        [SerializeField] private Color _preloaderErrorForegroundColor = new Color(1f, 0.55f, 0.55f);

        /// <summary>
        /// This single color has no foreground partner. OverlayBackground tints its Image with it.
        /// </summary>
        [SerializeField] private Color _overlayBackgroundColor = new Color(0.85f, 0.85f, 0.85f);

        /// <summary>
        /// These sizes are handed directly to Text.fontSize. Buttons default to 23, the same as
        /// titles, while body text defaults to 20.
        /// </summary>
        [SerializeField] private int _titleFontSize = 23;
        [SerializeField] private int _bodyFontSize = 20;
        [SerializeField] private int _buttonFontSize = 23;

        #endregion


        #region Public properties

        /// <summary>
        /// Only the fonts have setters, so code can swap them at runtime. Every other setting is
        /// read-only through its property.
        /// </summary>
        public Font TitleFont
        {
            get => _titleFont;
            set => _titleFont = value;
        }

        public Font BodyFont
        {
            get => _bodyFont;
            set => _bodyFont = value;
        }

        /// <summary>
        /// Each getter returns the serialized value as is. Color is a struct, so a caller that
        /// changes the returned value does not change the asset.
        /// </summary>
        public int BodyFontSize => _bodyFontSize;

        public int TitleFontSize => _titleFontSize;

        public Color GenericElementBackgroundColor => _genericElementBackgroundColor;

        public Color GenericElementForegroundColor => _genericElementForegroundColor;

        public Color CategoryBackgroundColor => _categoryBackgroundColor;

        public Color CategoryForegroundColor => _categoryForegroundColor;

        public Color TitleBackgroundColor => _titleBackgroundColor;

        public Color TitleForegroundColor => _titleForegroundColor;

        public Color TextBackgroundColor => _textBackgroundColor;

        public Color TextForegroundColor => _textForegroundColor;

        public Color ArticleBackgroundColor => _articleBackgroundColor;

        public Color ArticleForegroundColor => _articleForegroundColor;

        public Color GenericButtonBackgroundColor => _genericButtonBackgroundColor;

        public int ButtonFontSize => _buttonFontSize;

        public Color LogoForegroundColor => _logoForegroundColor;

        public Color LogoBackgroundColor => _logoBackgroundColor;

        public Color GenericButtonForegroundColor => _genericButtonForegroundColor;

        public Color OverlayBackgroundColor => _overlayBackgroundColor;

        public Color NavbarForegroundColor => _navbarForegroundColor;

        public Color NavbarBackgroundColor => _navbarBackgroundColor;
        
        public Color PreloaderLoadingBackgroundColor => _preloaderLoadingBackgroundColor;

        public Color PreloaderErrorBackgroundColor => _preloaderErrorBackgroundColor;

        public Color PreloaderLoadingForegroundColor => _preloaderLoadingForegroundColor;

        public Color PreloaderErrorForegroundColor => _preloaderErrorForegroundColor;

        #endregion

        private void OnEnable()
        {}
    }
}
