namespace JalveLix
{
	/// <summary>
	/// Summary:
	///     Objects that has to deal with Help Center sections compile this.
	/// </summary>
	[System.Serializable]
	public class SectionModel : CategoryModel
	{
		public long category_id;
	}
}
