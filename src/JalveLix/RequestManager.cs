namespace JalveLix
{
	/// <summary>
	/// Summary:
	///     This is the interface for the Zendesk API.
	/// </summary>
	public class RequestManager
	{
		private static RequestManager _requestManager;

		private readonly MemoryPersistence _memoryPersistence = new MemoryPersistence();
		private readonly ZendeskRequests _zendeskRequests = new ZendeskRequests();

		public static RequestManager Instance
		{
			get { return _requestManager ?? (_requestManager = new RequestManager()); }
		}

		public Future<GetCategoriesResponse> GetCategories()
		{
			string key = $"Categories{Localisation.GetCurrentLanguage()}";

			// Create Future
			Future<GetCategoriesResponse> getCategoriesFuture = new Future<GetCategoriesResponse>();

			// Check if the data is cached
			if (_memoryPersistence.Contains(key))
			{
				getCategoriesFuture.Process(() => _memoryPersistence.Get<GetCategoriesResponse>(key, null));
			}
			else
			{
				getCategoriesFuture.Process(() =>
				{
					// Download the data
					GetCategoriesResponse getCategoriesResponse = _zendeskRequests.GetCategories();

					// Cache the data
					_memoryPersistence.Put(key, getCategoriesResponse);

					// Return the data
					return getCategoriesResponse;
				});
			}

			// Return the Future 
			return getCategoriesFuture;
		}

		public Future<GetSectionsResponse> GetSections(long categoryId)
		{
			string key = $"Sections{categoryId}{Localisation.GetCurrentLanguage()}";

			// Create Future
			Future<GetSectionsResponse> getSectionsFuture = new Future<GetSectionsResponse>();

			// Check if the data is cached
			if (_memoryPersistence.Contains(key))
			{
				getSectionsFuture.Process(() => _memoryPersistence.Get<GetSectionsResponse>(key, null));
			}
			else
			{
				getSectionsFuture.Process(() =>
				{
					// Download the data
					GetSectionsResponse getSectionsResponse = _zendeskRequests.GetSections(categoryId);

					// Cache the data
					_memoryPersistence.Put(key, getSectionsResponse);

					// Return the data
					return getSectionsResponse;
				});
			}

			// Return the Future 
			return getSectionsFuture;
		}

		public Future<GetArticlesResponse> GetArticles(long sectionId)
		{
			string key = $"Articles{sectionId}{Localisation.GetCurrentLanguage()}";

			// Create Future
			Future<GetArticlesResponse> getArticlesFuture = new Future<GetArticlesResponse>();

			// Check if the data is cached
			if (_memoryPersistence.Contains(key))
			{
				getArticlesFuture.Process(() => _memoryPersistence.Get<GetArticlesResponse>(key, null));
			}
			else
			{
				getArticlesFuture.Process(() =>
				{
					// Download the data
					GetArticlesResponse getArticlesResponse = _zendeskRequests.GetArticles(sectionId);
					
					// Convert HTML tags to Unity/TMP Compatible tags
					foreach (ArticleModel articleModel in getArticlesResponse.articles)
					{
						articleModel.body = articleModel.body.ConvertHtmlTags();
					}

					// Cache the data
					_memoryPersistence.Put(key, getArticlesResponse);

					// Return the data
					return getArticlesResponse;
				});
			}

			// Return the Future
			return getArticlesFuture;
		}
	}
}
