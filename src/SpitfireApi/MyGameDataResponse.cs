/*
 * Response filled from JSON; OptIn means only levelId is read, and LevelId exposes it.
 */
using TorroVel;
using Newtonsoft.Json;

namespace SpitfireApi
{
    [JsonObject(MemberSerialization.OptIn)]
    public class MyGameDataResponse : Response
    {

        [JsonProperty("levelId")]
        private readonly int _levelId;

        public int LevelId => _levelId;


    }
}
