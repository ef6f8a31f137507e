/*
 * The base IUtils for Android, which queries the Java side through Unity's AndroidJavaObject
 * bridge. It reads the device id from the ANDROID_ID secure setting via the current activity's
 * content resolver, and the locale as language_country from java.util.Locale.getDefault. Each Java
 * handle is released by its using block.
 */
using UnityEngine;

namespace SpitfireApi
{
    public class UtilsAndroid : IUtils
    {
        public virtual string GetAdvertisingId()
        {
            return string.Empty;
        }

        public virtual string GetDeviceId()
        {
            using (var activity = GetActivity())
            using (var contentResolver = activity.Call<AndroidJavaObject>("getContentResolver"))
            using (var settingsSecure = new AndroidJavaClass("android.provider.Settings$Secure"))
                return settingsSecure.CallStatic<string>("getString", contentResolver, settingsSecure.GetStatic<string>("ANDROID_ID"));
        }

        public virtual string GetLocale()
        {
            using (var jLocale = new AndroidJavaClass("java.util.Locale"))
            using (var currentLocale = jLocale.CallStatic<AndroidJavaObject>("getDefault"))
            {
                var language = currentLocale.Call<string>("getLanguage");
                var country = currentLocale.Call<string>("getCountry");
                // An English, United States default locale yields en_US; a locale with an empty
                // country yields a trailing underscore, such as fr_.
                return string.Format("{0}_{1}", language, country);
            }
        }

        public virtual string GetPlatform()
        {
            return "androidunknown";
        }

        protected AndroidJavaObject GetActivity()
        {
            using (var jUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                return jUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }
}
