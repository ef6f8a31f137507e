/*
 * Lists the sections of one category as a title plus one button per section. Each button pushes
 * the articles view with that section as its model, and a failed request pops this view off the
 * navigation stack.
 */
using System;

namespace JalveLix
{
    public class HelpCenterSectionsViewController : ApiViewController<GetSectionsResponse>
    {
        protected override void PerformRequest()
        {
            // Removes the previous category's elements first, so a reused instance never mixes old
            // and new sections, and forgets which category was loaded.
            Collection.Clear();
            CacheId = 0;
            RequestManager.Instance
                .GetSections(Model.Id)
                .OnSuccess(OnContentReceived)
                .OnError(OnContentError);
        }

        protected override void ReceivedContent(GetSectionsResponse content)
        {
            var title = Factory.AddElement<TitleElement>(transform);
            title.Text = Model.Name;
            Collection.Add(title);

            var contentCount = content.sections.Length;
            for (var i = 0; i < contentCount; i++)
            {
                // The view model is a struct declared inside the loop, so each listener captures a
                // separate copy with its own section Id and Name and this view's Model as parent.
                var viewModel = new HelpCenterViewModel(content.sections[i], Model);
                var element = Factory.AddElement<CategoryButtonElement>(transform);
                element.Text = viewModel.Name;
                element.OnClick.AddListener(() =>
                {
                    ShowArticles(viewModel);
                });

                Collection.Add(element);
            }
            // Reached only on success, so after a failure the next Show requests again.
            CacheId = Model.Id;
        }

        protected override void ReceivedError(Exception error)
        {
	        SelnoDex.HelpCenter.Navigation.Pop();
        }

        void ShowArticles(HelpCenterViewModel model)
        {
            SelnoDex.HelpCenter.Navigation.Push<HelpCenterArticlesViewController>(model);
        }
    }
}
