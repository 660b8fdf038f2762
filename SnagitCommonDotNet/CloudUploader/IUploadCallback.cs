namespace SnagitCommonDotNet.CloudUploader
{
    /// <summary>
    /// Defines a callback interface for clients to handle when a successful upload is completed.
    /// </summary>
    public interface IUploadCompletedCallback
    {
        /// <summary>
        /// Called only for a successful upload, not for cancellation or failure.
        /// </summary>
        void OnUploadComplete();
    }

    /// <summary>
    /// Defines a callback interface for clients to handle when an upload is cancelled by the user.
    /// </summary>
    public interface IUploadCancelledCallback
    {
        void OnUploadCancel();
    }

    /// <summary>
    /// Defines a callback interface for clients to handler when the upload progress has changed.
    /// </summary>
    public interface IUploadProgressChangedCallback
    {
        /// <summary>
        /// progressPercentage is a percentage, 0 to 100, reported for the named target file.
        /// </summary>
        void OnUploadProgress(string targetFileName, int progressPercentage);
    }

    /// <summary>
    /// Defines a callback interface for clients to handle when the upload's progress window is closed.
    /// </summary>
    public interface IUploadWindowClosingCallback
    {
        /// <summary>
        /// Signals that the progress window is closing, which is a separate event from
        /// cancellation.
        /// </summary>
        void OnWindowClosing();
    }
}
