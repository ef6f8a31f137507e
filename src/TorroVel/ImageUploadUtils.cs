/*
 * Builds image upload and download requests and turns a finished download into a result object.
 * Uploads go out as a multipart form POST through WWW, made of caller-supplied fields plus the
 * image bytes. Downloads use UnityWebRequest with a texture download handler and, when a cache key
 * is given, an If-None-Match header. After the caller has sent the request and it is done,
 * ParseDoneImageGet maps the outcome to a UserImageGetResult status. The ETag stored in that
 * result can be passed back as the next cache key, so the server can answer 304 instead of
 * resending the image.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine.Networking;

namespace TorroVel
{
    public class ImageUploadUtils
    {
        /// <summary>
        /// Fields are added in list order, then the bytes as a part named "file" with an empty file
        /// name and a JPEG content type; a null list throws when enumerated. WWW starts the POST as
        /// soon as it is constructed.
        /// </summary>
        public static WWW CreateProfileImageUpload(string url, List<KeyValue> postParameters, byte[] profileImage)
        {
            WWWForm form = new WWWForm();
            foreach (KeyValue item in postParameters)
            {
                form.AddField(item.key, item.value);
            }
            form.AddBinaryData("file", profileImage, string.Empty, "image/jpeg");
            return new WWW(url, form);
        }

        /// <summary>
        /// Same upload, with the URL and fields taken from an ImageUpload.
        /// </summary>
        public static WWW CreateImageUploadWWW(ImageUpload imageUpload, byte[] profileImage)
        {
            return CreateProfileImageUpload(imageUpload.url, imageUpload.postParameters, profileImage);
        }

        /// <summary>
        /// Only builds the GET; nothing is sent until the caller sends it.
        /// </summary>
        public static UnityWebRequest CreateImageGet(string url, string cacheKey)
        {
            UnityWebRequest request = new UnityWebRequest(url);
            // With a null key no validator is sent, so a 304 reply is not requested.
            if (cacheKey != null)
            {
                request.SetRequestHeader("If-None-Match", cacheKey);
            }
            // Decodes the response body into a Texture2D, which ParseDoneImageGet reads back on a
            // 200.
            request.downloadHandler = new DownloadHandlerTexture();
            return request;
        }

        public static UserImageGetResult ParseDoneImageGet(UnityWebRequest request)
        {
            // A request that has not completed is rejected instead of having its partial state
            // read.
            if (!request.isDone)
            {
                throw new System.ArgumentException("the supplied www is not done" + request);
            }

            UserImageGetResult userImageGetResult = new UserImageGetResult();
            // Only connection failures are caught here; HTTP error codes fall through to the
            // status switch below.
            if (request.isNetworkError) //returns error if the connection fails
            {
                userImageGetResult.Status = UserImageGetResult.ResultStatus.ERROR;
                userImageGetResult.ErrorMessage = "request object had an error: " + request.error;
                return userImageGetResult;
            }

            switch (request.responseCode)
            {
                case 200:
                    userImageGetResult.Status = UserImageGetResult.ResultStatus.FOUND;
                    userImageGetResult.ProfileImage = ((DownloadHandlerTexture)request.downloadHandler).texture;
                    userImageGetResult.CacheKey = request.GetResponseHeader("ETag");
                    break;
                // The cached copy is still current, so ProfileImage stays null and only the ETag
                // is stored.
                case 304:
                    userImageGetResult.Status = UserImageGetResult.ResultStatus.NOT_MODIFIED;
                    userImageGetResult.CacheKey = request.GetResponseHeader("ETag");
                    break;
                case 404:
                    userImageGetResult.Status = UserImageGetResult.ResultStatus.NOT_FOUND;
                    userImageGetResult.ErrorMessage = "status code " + request.responseCode + " returned";
                    break;
                // Any other code, e.g. 500, becomes ERROR with the message "status code 500
                // returned".
                default:
                    userImageGetResult.Status = UserImageGetResult.ResultStatus.ERROR;
                    userImageGetResult.ErrorMessage = "status code " + request.responseCode + " returned";
                    break;
            }
            return userImageGetResult;
        }
    }

    /// <summary>
    /// Outcome of ParseDoneImageGet: ProfileImage is set only for FOUND, CacheKey for FOUND and
    /// NOT_MODIFIED, and ErrorMessage for NOT_FOUND and ERROR.
    /// </summary>
    public class UserImageGetResult
    {
        public enum ResultStatus { FOUND, NOT_FOUND, NOT_MODIFIED, ERROR };

        public ResultStatus Status { get; set; }

        public string CacheKey { get; set; }

        public Texture2D ProfileImage { get; set; }

        public string ErrorMessage { get; set; }

    }
}
