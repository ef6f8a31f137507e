/*
 * A serialized request whose payload is a string-keyed dictionary. Json reads or replaces that
 * whole dictionary, and the typed properties read and write single entries in it. URI,
 * persistence, login and retry settings sit beside the payload, and RequestType and Queued are
 * marked JsonIgnore.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace TorroVel
{
	class RawRequest
	{
		public RawRequest()
		{
		}

		public string URI { get; set; }

		public bool Persisted { get; set; }

		public string Description { get; set; }

		public bool RequiresLogin { get; set; }

		public bool LimitedRetries { get; set; }

		public int RetryLimit { get; set; }

		public int Retries { get; set; }

		public string Json
		{
			get
			{
				// Only the dictionary is written, so URI, Retries and the other properties are not
				// part of this string.
				return JsonConvert.SerializeObject(this.requestData);
			}

			set
			{
				// Replaces the whole dictionary, dropping entries set earlier through the typed
				// properties.
				this.requestData = JsonConvert.DeserializeObject<Dictionary<string, object>>(value);
			}
		}

		[JsonIgnore]
		public Type RequestType { get; set; }

		[JsonIgnore]
		public bool Queued { get; set; }

		[JsonIgnore]
		private Dictionary<string, object> requestData = new Dictionary<string, object>();

		[JsonIgnore]
		public long userId
		{
			get
			{
				// Like the other typed getters, this throws KeyNotFoundException until the entry
				// has been set, either by its setter or by assigning Json.
				return (long)this.requestData["userId"];
			}
			set
			{
				this.requestData["userId"] = value;
			}
		}

		[JsonIgnore]
		public string timestamp
		{
			get
			{
				return (string)this.requestData["timestamp"];
			}
			set
			{
				this.requestData["timestamp"] = value;
			}
		}

		[JsonIgnore]
		public string localTimestamp
		{
			get
			{
				return (string)this.requestData["localTimestamp"];
			}
			set
			{
				this.requestData["localTimestamp"] = value;
			}
		}

		[JsonIgnore]
		public string session
		{
			get
			{
				return (string)this.requestData["session"];
			}
			set
			{
				this.requestData["session"] = value;
			}
		}

		[JsonIgnore]
		public string ticket
		{
			get
			{
				return (string)this.requestData["ticket"];
			}
			set
			{
				this.requestData["ticket"] = value;
			}
		}

		[JsonIgnore]
		public string version
		{
			get
			{
				return (string)this.requestData["version"];
			}
			set
			{
				this.requestData["version"] = value;
			}
		}
	}
}
