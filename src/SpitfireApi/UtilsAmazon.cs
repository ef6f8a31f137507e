/*
 * An Android utilities variant that reports the platform as amazon and an empty advertising id,
 * inheriting the device id and locale lookups.
 */
using UnityEngine;

namespace SpitfireApi
{
    public class UtilsAmazon : UtilsAndroid
    {
        public override string GetAdvertisingId()
        {
            return string.Empty;
        }

        public override string GetPlatform()
        {
            return "amazon";
        }
    }
}
