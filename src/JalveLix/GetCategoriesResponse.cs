using System;

namespace JalveLix
{
	/// <summary>
	/// Summary:
	///     This compiles the latest Zendesk API response.
	/// </summary>
	[Serializable]
	public class GetCategoriesResponse
	{
		public CategoryModel[] categories;
		public int count;
	}
}
