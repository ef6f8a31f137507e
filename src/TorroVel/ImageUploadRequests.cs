/*
 * Declares the image upload steps. BeginUpload is typed to return an ImageUpload, CompleteUpload
 * carries an ImageUpload and is typed to ImageLocation, and ListUploadedImages is typed to
 * ImageList.
 */
namespace TorroVel
{
    public class ImageUploadRequests
    {
        public ImageUploadRequests() { }

        [API("image/beginUpload", description = "Prepares an upload request", requiresLogin = true)]
        public class BeginUpload : Request<ImageUpload>
        {
        }

        [API("image/completeUpload", description = "Completes the upload request", requiresLogin = true)]
        public class CompleteUpload : Request<ImageLocation>
        {
            /// <summary>
            /// Same type BeginUpload is typed to return, so that result can be set here unchanged.
            /// </summary>
            public ImageUpload imageUpload { 
                get; 
                set; 
            }
        }

        [API("image/listUploadedImages", description = "Returns a list of images for user", requiresLogin = true)]
        public class ListUploadedImages : Request<ImageList>
        {
        }
    }
}
