namespace JalveLix
{
	/// <summary>
	/// Summary:
	///     Objects that has to deal with Help Center articles compile this.
	/// </summary>
	[System.Serializable]
	public class ArticleModel : CategoryModel
	{
		public long section_id;
		public string title;
		public string body;
	}
}
