/*
 * The fallback IUtils for builds other than Android. It returns a fixed en_US locale, the platform
 * name editor and an empty advertising id. Its device id is a random GUID made on first use and
 * saved in PlayerPrefs, so later runs reuse it.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace SpitfireApi
{
    class UtilsStub : IUtils
    {
        public UtilsStub()
        {
            Debug.Log("[Spitfire] Not running on known platform. Using stub utils");
        }

        public string GetAdvertisingId()
        {
            return string.Empty;
        }

        public string GetDeviceId()
        {
            const string deviceKey = "VELRONO.DEVICE_ID";

            var deviceId = PlayerPrefs.GetString(deviceKey);
            // A missing key and an empty stored value both count as absent, so deleting the pref
            // produces a new GUID.
            if (string.IsNullOrEmpty(deviceId))
            {
                deviceId = Guid.NewGuid().ToString();
                PlayerPrefs.SetString(deviceKey, deviceId);
            }

            return deviceId;
        }

        public string GetLocale()
        {
            return "en_US";
        }

        public string GetPlatform()
        {
            return "editor";
        }
    }
}
