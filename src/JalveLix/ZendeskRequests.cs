using System.Text;
using UnityEngine;

namespace JalveLix
{
	/// <summary>
	/// Summary:
	///     Handles requests to the Zendesk API.
	/// </summary>
	public class ZendeskRequests
	{
		public IFuture<string> Test()
		{
			Future<string> future = new Future<string>();

			future.Process(() =>
			{
				string testUrl = $"{SelnoDexSettings.GetZendeskApiUrl()}articles/208232185.json";

				// If we get this far, we'll need to actually request the item:
				using (var webClient = new MagWebClient())
				{
					webClient.Encoding = Encoding.UTF8;
					return webClient.DownloadString(testUrl);
				}
			});

			return future;
		}

		public GetCategoriesResponse GetCategories()
		{
			string categoriesUrl = SelnoDexSettings.GetZendeskApiUrl() + "categories.json";

			// If we get this far, we'll need to actually request the item:
			using (var webClient = new MagWebClient())
			{
				webClient.Encoding = Encoding.UTF8;
				string result = webClient.DownloadString(categoriesUrl);
				
				return JsonUtility.FromJson<GetCategoriesResponse>(result);
			}
		}

		public GetSectionsResponse GetSections(long categoryId)
		{
			string sectionsUrl = $"{SelnoDexSettings.GetZendeskApiUrl()}categories/{categoryId}/sections.json";

			// If we get this far, we'll need to actually request the item:
			using (var webClient = new MagWebClient())
			{
				webClient.Encoding = Encoding.UTF8;
				string result = webClient.DownloadString(sectionsUrl);
				
				return JsonUtility.FromJson<GetSectionsResponse>(result);
			}
		}

		public GetArticlesResponse GetArticles(long sectionId)
		{
			string articlesUrl = $"{SelnoDexSettings.GetZendeskApiUrl()}sections/{sectionId}/articles.json";

			// If we get this far, we'll need to actually request the item:
			using (var webClient = new MagWebClient())
			{
				webClient.Encoding = Encoding.UTF8;
				string result = webClient.DownloadString(articlesUrl);

				return JsonUtility.FromJson<GetArticlesResponse>(result);
			}
		}
	}
}
