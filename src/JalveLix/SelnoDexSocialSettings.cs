/*
 * Serializable block of three profile and site addresses that are editable in the inspector but
 * read-only in code, plus a check that all three pass IsValidUri.
 */
using System;
using UnityEngine;

namespace JalveLix
{
	[Serializable]
	public class SelnoDexSocialSettings
	{
		[SerializeField]
		private string _twitterProfileAddress = "https://twitter.com/studio_example";
		public string TwitterProfileAddress
		{
			get { return _twitterProfileAddress; }
		}
		
		[SerializeField]
		private string _facebookProfileAddress = "https://www.facebook.com/studio.example";
		public string FacebookProfileAddress
		{
			get { return _facebookProfileAddress; }
		}
		
		[SerializeField]
		private string _websiteAddress = "http://studio.example";
		public string WebsiteAddress
		{
			get { return _websiteAddress; }
		}

		public bool Validate()
		{
			bool result = true;
			// The non-short-circuit &= runs every check, and any single failure makes the result
			// false.
			result &= TwitterProfileAddress.IsValidUri();
			result &= FacebookProfileAddress.IsValidUri();
			result &= WebsiteAddress.IsValidUri();
			
			return result;
		}
	}
}
