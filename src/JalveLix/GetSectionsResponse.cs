using System;

namespace JalveLix
{
	/// <summary>
	/// Summary:
	///     This compiles the latest Zendesk API response.
	/// </summary>
	[Serializable]
	public class GetSectionsResponse
	{
		public SectionModel[] sections;
		public int count;
	}
}
