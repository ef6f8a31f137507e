/*
 * Keeps help center views in one list whose last entry is the visible view; the root view hides
 * the back button. Push reuses an existing view of the requested type by moving it to the end, or
 * creates one under this object. Pop hides the current view, parks it at the front of the list for
 * reuse and shows the one before it. Views are kept rather than destroyed until ClearViewCache.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace JalveLix
{
    public class NavigationController : NavigationViewController
    {
        [SerializeField]
        List<ViewController>  _views = new List<ViewController>();

        ViewController _rootView;

        public void SetRootView(ViewController view)
        {
	        // Lets any view act as root; UpdateNavBar then hides the back button for it, and Pop
	        // closes rather than goes back.
	        _rootView = view;
	        UpdateNavBar();
        }
        
        public TViewController Push<TViewController>(IViewModel model) where TViewController : ViewController
        {
            var currentView = CurrentView();
            var newView = GetViewController<TViewController>();

            // Pushing the type already on top only swaps its model and shows it again.
            if (currentView != null && currentView == newView)
            {
                currentView.Model = model;
                currentView.Show();
                UpdateNavBar();
                return currentView as TViewController;
            }

            if (currentView != null)
            {
                currentView.Hide();
            }

            if (newView != null)
            {
                // Moving the reused view to the end makes it current; with [A, B, C] and a push of
                // A's type, the list becomes [B, C, A].
                _views.Remove(newView);
                _views.Add(newView);
                newView.Model = model;
                newView.Show();
                UpdateNavBar();
                return newView;
            }

            var createdView = CreateView<TViewController>();
            // Only the first view ever created becomes root automatically.
            if (_views.Count == 0)
            {
                _rootView = createdView;
            }
            
            _views.Add(createdView);
            createdView.Model = model;
            createdView.Show();
            UpdateNavBar();
            return createdView;
        }

        public void Pop()
        {
            var currentView = CurrentView();
            if (currentView == _rootView || currentView == null)
            {
                SelnoDex.HelpCenter.Close();
                return;
            }

            currentView.Hide();

            var previousViewController = PreviousView();
            _views.Remove(currentView);
            // The popped view moves to index 0 and the previous view to the end. With [A, B, C],
            // popping gives [C, A, B], so B is current and C stays cached for a later Push.
            _views.Insert(0, currentView);
            _views.Remove(previousViewController);
            _views.Add(previousViewController);

            
            previousViewController.Show();
            UpdateNavBar();
        }

        public ViewController PreviousView()
        {
            return _views.Count > 1 ? _views[_views.Count - 2] : _views.LastOrDefault();
        }

        public ViewController CurrentView()
        {
            return _views.LastOrDefault();
        }

        public bool IsCurrentView<T>() 
        {
            return CurrentView() is T;
        }

        public int ViewIndex<T>() where T : ViewController
        {
	        return _views.FindIndex(view => view is T);
        }

        public T GetViewController<T>() where T : ViewController
        {
            return _views.LastOrDefault(view => view is T) as T;
        }

        public void ClearViewCache()
        {
            for (var i = _views.Count - 1; i >= 0; i--)
            {
                var viewController = _views[i];
                _views.Remove(viewController);
                Destroy(viewController.gameObject);
            }
        }

        T CreateView<T>() where T : ViewController
        {
            var obj = new GameObject();
            var viewController = obj.AddComponent<T>();
            
            obj.name = typeof(T).Name;
            obj.transform.SetParent(transform);
            obj.transform.localScale = Vector3.one;
            // Places the new view directly after the nav bar, the same index GetTopSiblingIndex
            // returns.
            obj.transform.SetSiblingIndex(_navBar.transform.GetSiblingIndex() + 1);

            return viewController;
        }

        void UpdateNavBar()
        {
            if (CurrentView() == _rootView)
            {
                NavBar.HideBackButton();
            }
            else
            {
                NavBar.ShowBackButton();
            }
        }
		
		void Update()
		{
			if (Input.GetKeyDown (KeyCode.Escape))
			{
				Pop ();
			}
		}

    }
}
