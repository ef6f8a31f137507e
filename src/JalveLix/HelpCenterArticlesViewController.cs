/*
 * Lists the articles of one section as a title, then a toggle element and its body text element
 * for each article. A failed request pops back to the previous view, and hiding collapses every
 * article body first.
 */
using System;
using UnityEngine;

namespace JalveLix
{
    public class HelpCenterArticlesViewController : ApiViewController<GetArticlesResponse>
    {
        /// <summary>
        /// Removes the previous model's elements before the request, so a failed request leaves the
        /// list empty, and forgets which model was loaded, so showing it again requests it anew.
        /// </summary>
        protected override void PerformRequest()
        {
            Collection.Clear();
            CacheId = 0;
            RequestManager.Instance
                .GetArticles(Model.Id)
                .OnSuccess(OnContentReceived)
                .OnError(OnContentError);
        }

        protected override void ReceivedContent(GetArticlesResponse content)
        {
            var title = Factory.AddElement<TitleElement>(transform);
            title.Text = Model.Name;
            Collection.Add(title);

            // Each article adds two entries to Collection, the toggle and its body text, so three
            // articles plus the title give seven entries.
            foreach (var article in content.articles)
            {
                var element = Factory.AddElement<ArticleToggleElement>(transform);
                element.CategoryId = article.section_id.ToString();
                element.ArticleId = article.id.ToString();
                element.Text = article.title;
                element.SetBodyText(article.body);

                Collection.Add(element);
                Collection.Add(element.GetArticleBodyTextElement());
            }

            // Set only after all elements exist, so a failed request keeps CacheId at 0 and the
            // next Show requests again.
            CacheId = Model.Id;
        }

        protected override void ReceivedError(Exception error)
        {
	        SelnoDex.HelpCenter.Navigation.Pop();
        }

        public override void Hide()
        {
            // Filtered to toggle elements because only they have HideBody; the cast in the foreach
            // relies on this filter.
            var items = Collection.List.FindAll(element => element is ArticleToggleElement);
            foreach (ArticleToggleElement element in items)
            {
                element.HideBody();
            }
            base.Hide();
        }
    }
}
