/*
 * Profile-image wrappers over ImageUploadUtils. Each method forwards to its general counterpart
 * unchanged, so uploads, conditional GETs and result parsing behave exactly as they do there. The
 * upload takes its URL and form fields from a UserImageUpload.
 */
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.Networking;

namespace TorroVel
{
    public class UserImageUtils
    {
        public static WWW CreateProfileImageUploadWWW(UserImageUpload profileImageUpload, byte[] profileImage)
        {
            return ImageUploadUtils.CreateProfileImageUpload(profileImageUpload.url, profileImageUpload.postParameters, profileImage);
        }

        /// <summary>
        /// A non-null cacheKey, such as an earlier result's CacheKey, is sent as If-None-Match.
        /// </summary>
        public static UnityWebRequest CreateProfileImageGet(string url, string cacheKey)
        {
            return ImageUploadUtils.CreateImageGet(url, cacheKey);
        }

        public static UserImageGetResult ParseDoneProfileImageGet(UnityWebRequest request)
        {
            return ImageUploadUtils.ParseDoneImageGet(request);
        }
    }
}
