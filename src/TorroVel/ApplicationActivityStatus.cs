/*
 * Holds an activity id, which Newtonsoft.Json writes under the name activityId.
 */
using Newtonsoft.Json;

namespace TorroVel
{
	public class ApplicationActivityStatus
	{
        public ApplicationActivityStatus() { }

        [JsonProperty(PropertyName = "activityId")]
		public int ActivityId { get; set; }
	}
}
