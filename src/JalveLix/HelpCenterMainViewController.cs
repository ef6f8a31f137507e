/*
 * Root help center view that requests the category list. With exactly one category it skips its
 * own list and pushes that category's sections view as the new root. Otherwise it shows a title
 * and one button per category, and each button pushes the sections view.
 */
using UnityEngine;

namespace JalveLix
{
    public class HelpCenterMainViewController : ApiViewController<GetCategoriesResponse>
    {
        protected override void PerformRequest()
        {
            RequestManager.Instance
                .GetCategories()
                .OnSuccess(OnContentReceived)
                .OnError(OnContentError);
        }

        protected override void ReceivedContent(GetCategoriesResponse content)
        {
            var categoriesCount = content.categories.Length;
            // The pushed sections view becomes root, so its back button is hidden and Pop closes
            // the help center. CacheId is not set in this branch, so showing this view again
            // repeats the request.
            if (categoriesCount == 1)
            {
                var viewModel = new HelpCenterViewModel(content.categories[0], Model);
                ShowSections(viewModel, true);
            }
            else
            {
                var title = Factory.AddElement<TitleElement>(transform);
                title.Text = Model.Name;

                for (var i = 0; i < categoriesCount; i++)
                {
                    // Declared inside the loop, so each button's listener captures its own
                    // category.
                    var viewModel = new HelpCenterViewModel(content.categories[i], Model);
                    var element = Factory.AddElement<CategoryButtonElement>(transform);
                    element.Text = viewModel.Name;
                    element.OnClick.AddListener(() =>
                    {
                        ShowSections(viewModel);
                    });
                }

                CacheId = Model.Id;
            }
        }

        protected override void ReceivedError(System.Exception error)
        {
        }

        void ShowSections(HelpCenterViewModel model, bool setAsRootView = false)
        {
            var viewController = SelnoDex.HelpCenter.Navigation.Push<HelpCenterSectionsViewController>(model);
            if (setAsRootView)
            {
                SelnoDex.HelpCenter.Navigation.SetRootView(viewController);
            }
        }
    }
}
