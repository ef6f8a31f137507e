/*
 * An Android utilities variant that reads the advertising id from Google Play services'
 * AdvertisingIdClient, passing the current activity, and reports the platform as android.
 */
using UnityEngine;

namespace SpitfireApi
{
    class UtilsGoogle : UtilsAndroid
    {
        public override string GetAdvertisingId()
        {
            using (var activity = GetActivity())
            using (var jAdvertisingIdClient = new AndroidJavaClass("com.google.android.gms.ads.identifier.AdvertisingIdClient"))
            using (var jAdvertisingIdInfo = jAdvertisingIdClient.CallStatic<AndroidJavaObject>("getAdvertisingIdInfo", activity))
                return jAdvertisingIdInfo.Call<string>("getId");
        }

        public override string GetPlatform()
        {
            return "android";
        }
    }
}
