/*
 * Holds the image responses: ImageUpload with an upload url, image id and POST parameters,
 * ImageList with several locations, and ImageLocation pairing an image id with its url. The lists
 * go through converter subclasses of SingleOrArrayConverter.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace TorroVel
{
	public class ImageUpload: Response
	{
		public ImageUpload ()
		{
		}

		public string url {
			get;
			set;
		}

		public string imageId {
			get;
			set;
		}

		[JsonConverter(typeof(KeyValueConverter))]
		public List<KeyValue> postParameters {
			get;
			set;
		}
	}

	public class ImageList: Response
	{
		public ImageList ()
		{
		}

		[JsonConverter(typeof(ImageSingleOrArrayConverter))]
		public List<ImageLocation> imageLocation {
			get;
			set;
		}
	}

	public class ImageLocation: Response
	{
		public ImageLocation ()
		{
		}

		public string imageId {
			get;
			set;
		}

		public string url {
			get;
			set;
		}
	}

	public class ImageSingleOrArrayConverter : SingleOrArrayConverter<ImageLocation>
	{
		public ImageSingleOrArrayConverter() {}
	}

	/// <summary>
	/// Despite its name, it is the same SingleOrArrayConverter pattern, closed over KeyValue.
	/// </summary>
	public class KeyValueConverter : SingleOrArrayConverter<KeyValue>
	{
		public KeyValueConverter() {}
	}
}
