using System;

namespace JalveLix
{
	/// <summary>
	/// Summary:
	///     Objects that has to deal with Help Center categores compile this.
	/// </summary>
	[Serializable]
	public class CategoryModel
	{
		public long id;
		public string name;
		public string description; 
	}
}
