/*
 * Base request that carries client, session and device fields plus a list of tracked key/value
 * pairs. The TrackVar overloads turn booleans and numbers into invariant-culture strings and keep
 * one entry per key, with the latest value winning. Global track vars only fill keys that are not
 * already set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.Globalization;

namespace TorroVel
{
	public class Request<T> where T : Response
	{
		public Request()
		{
		}

		public long userId { get; set; }

		public int applicationId { get; set; }

		public string applicationKey { get; set; }

		public string timestamp { get; set; }

		public string localTimestamp { get; set; }

		public string version { get; set; }

		public string session { get; set; }

		public string ticket { get; set; }

		public string platform { get; set; }

		public string locale { get; set; }

		public bool premium { get; set; }

		public string deviceModel { get; set; }
		
		public string osVersion { get; set; }

		public ApplicationActivityStatus applicationActivityStatus { get; set; }

		public List<KeyValue> tracks { get; set; }

		private List<KeyValue> GetTracks()
		{
			// Creates the list on first use, so tracks stays null until something is tracked.
			return this.tracks ?? (this.tracks = new List<KeyValue>());
		}

		public Request<T> TrackVar(string key, string value)
		{
			var list = this.GetTracks();

			// Removes every existing entry with this key. i is stepped back after each removal so
			// the item that shifts into slot i is still checked.
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].key.Equals(key))
				{
					list.RemoveAt(i);
					i--;
				}
			}

			list.Add(new KeyValue {key = key, value = value});

			this.tracks = list;
			return this;
		}

		private Request<T> TrackVarIConvertible(string key, IConvertible value)
		{
			// Invariant culture gives the same text on every device. For example, 1.5 stays 1.5
			// rather than 1,5, and true becomes True.
			return this.TrackVar(key, value == null ? null : value.ToString(CultureInfo.InvariantCulture));
		}

		public Request<T> TrackVar(string key, bool value)
		{
			return this.TrackVarIConvertible(key, value);
		}

		public Request<T> TrackVar(string key, decimal value)
		{
			return this.TrackVarIConvertible(key, value);
		}

		public Request<T> TrackVar(string key, double value)
		{
			return this.TrackVarIConvertible(key, value);
		}

		public Request<T> TrackVars(TrackVars trackArgs)
		{
			foreach (KeyValuePair<string, string> item in trackArgs.BackingMap)
			{
				this.TrackVar(item.Key, item.Value);
			}

			return this;
		}

		public void AddTrackVarsFromDictionary(Dictionary<string, object> dic)
		{
			foreach (var kvp in dic)
			{
				if (kvp.Value == null)
				{
					// The cast selects the string overload, so a null value is stored under the
					// key.
					this.TrackVar(kvp.Key, (string)null);
				}
				else if(kvp.Value is IConvertible)
				{
					this.TrackVar(kvp.Key, (kvp.Value as IConvertible).ToString(CultureInfo.InvariantCulture));
				}
				else
				{
					this.TrackVar(kvp.Key, kvp.Value.ToString());
				}
			}
		}

		public void AddGlobalTrackVar(GlobalTrackVar globalTrackVar)
		{
			var val = globalTrackVar.Value;
			// A key already on the request wins, so a global var never overwrites it. Value is
			// read above and again below, so its getter runs more than once.
			if (this.GetTracks().Any(keyValue => keyValue.key.Equals(globalTrackVar.Key)))
			{
				return;
			}
			// Convertible values are written in invariant culture, other values through ToString,
			// and null stays null.
			this.TrackVar(globalTrackVar.Key, val != null ? (val as IConvertible) != null ? (globalTrackVar.Value as IConvertible).ToString(CultureInfo.InvariantCulture) : globalTrackVar.Value.ToString() : null);
		}

      public APIAttribute GetAttribute()
      {
         // GetType returns the runtime subclass, so the attribute is looked up on the concrete
         // request type.
         return APIAttribute.GetAttributeFromRequestType(this.GetType());
      }
	}
}
