/*
 * Base for the navigation container. It exposes the nav and footer bars and forwards preloader
 * calls to a serialized preloader element. On awake it hides the preloader and sets the layout so
 * its height follows its content.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JalveLix
{
    [RequireComponent(typeof(ContentSizeFitter))]
    public class NavigationViewController : ViewController
    {
	    [SerializeField]
	    protected NavBarElement _navBar;
	    [SerializeField]
	    protected FooterBarElement _footerBar;
	    [SerializeField]
	    protected ContentSizeFitter _contentSizeFitter;
	    
	    [SerializeField]
	    PreloaderElement _preloaderElement;

        public NavBarElement NavBar
	    {
		    get { return _navBar; }
	    }

	    public FooterBarElement FooterBar
	    {
		    get { return _footerBar; }
	    }

	    public void ShowPreloader ()
	    {
		    _preloaderElement.Show ();
	    }
	    
	    public void ShowPreloader (PreloaderElement.PreloaderState state)
	    {
		    _preloaderElement.Show (state);
	    }
	    
	    public void ShowPreloader (string customLoadingText)
	    {
		    _preloaderElement.Show(customLoadingText);
	    }
	    
	    public void HidePreloader()
	    {
		    _preloaderElement.Hide ();
	    }
	    
	    protected override void OnAwake()
	    {
		    _preloaderElement.Hide ();
            // RequireComponent guarantees a ContentSizeFitter on this object, so the fallback
            // lookup finds one when the field is left unassigned.
            if (_contentSizeFitter == null)
            {
                _contentSizeFitter = GetComponent<ContentSizeFitter>();
            }
            // Width is left to the parent layout; height follows the preferred height of the
            // children.
            _contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
            _contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
	    }

	    public int GetTopSiblingIndex()
	    {
		    return NavBar.transform.GetSiblingIndex () + 1;
	    }
    }
}
