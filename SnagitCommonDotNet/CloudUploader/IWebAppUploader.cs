namespace SnagitCommonDotNet.CloudUploader
{
    /// <summary>
    /// Represents a Snagit Web App Upload.
    /// </summary>
    public interface IWebAppUploader
    {
        /// <summary>
        /// Method invoked to upload an image to the Snagit webapp.
        /// </summary>
        /// <param name="appInfo"></param>
        void UploadToWebApp(IWebAppConfig appInfo);

        /// <summary>
        /// Method invoked to upload an image to the cloud.
        /// </summary>
        void UploadToCloud();

        /// <summary>
        /// Set the upload completed callback function.
        /// </summary>
        /// <param name="callback">The callback function to be invoked when the upload successfully completes.</param>
        void SetUploadCompletedCallback(IUploadCompletedCallback callback);

        /// <summary>
        /// Set the upload cancelled callback function.
        /// </summary>
        /// <param name="callback">The callback function to be invoked when the upload is cancelled by the user.</param>
        void SetUploadCancelledCallback(IUploadCancelledCallback callback);

        /// <summary>
        /// Set the upload progress changed callback function.
        /// </summary>
        /// <param name="callback">The callback function to be invoked when the upload progress has changed.</param>
        void SetUploadProgressChangedCallback(IUploadProgressChangedCallback callback);

        /// <summary>
        /// Set the progress window closed callback function.
        /// </summary>
        /// <param name="callback">The callback to be invoked when the progress window has been closed.</param>
        void SetProgressWindowClosedCallback(IUploadWindowClosingCallback callback);
    }

}
