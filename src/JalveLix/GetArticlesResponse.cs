namespace JalveLix
{
	/// <summary>
	/// Summary:
	///     This compiles the latest Zendesk API response.
	/// </summary>
	public class GetArticlesResponse
	{
		public ArticleModel[] articles;
		public int count;
	}
}
