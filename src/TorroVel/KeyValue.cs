/*
 * One named string pair, used as a form field by ImageUploadUtils.CreateProfileImageUpload.
 */
using Newtonsoft.Json;

namespace TorroVel
{
    public class KeyValue
    {
        public string key { get; set; }
        public string value { get; set; }

    }
}
