using System;
using System.Windows;
using CodeGeneration;

namespace SnagitCommonDotNet.Outputs
{
    /// <summary>
    /// DocumentInfo provides file information for capture and editor documents in the format C# is most comfortable with
    /// </summary>
    [GenerateInteropDataObject]
    public class DocumentInfo
    {
        /// <summary>
        /// Gets or sets the FilePath to the document being captured
        /// </summary>
        public string FilePath { get; set; }
        /// <summary>
        /// Gets or sets the size of the capture given in WPF dpi independent values.
        /// </summary>
        public Size Dimensions { get; set; }
        /// <summary>
        /// Gets or sets the size of the file.
        /// </summary>
        public double FileSize { get; set; }
        /// <summary>
        /// Determines if the cacpture is an animted gif.
        /// </summary>
        public bool IsAnimatedGif { get; set; }
        /// <summary>
        /// Determines if the captured document is an image.
        /// </summary>
        public bool IsImage { get; set; }
        /// <summary>
        /// Determines if the captured document is a video.
        /// </summary>
        public bool IsVideo { get; set; }
        /// <summary>
        /// Gets or sets the duraction of the capture document.
        /// </summary>
        public int DurationInSeconds { get; set; }
        /// <summary>
        /// Provides a means to determine if the file should be cleaned up by the SnagitDocumentHandler
        /// which is handling this output.
        /// </summary>
        public bool ShouldCleanupFile { get; set; }
        /// <summary>
        /// Gets or sets the thumbnail handle. Must be disposed of using <see cref="System.Runtime.InteropServices.Marshal.FreeHGlobal(System.IntPtr)"/>
        /// </summary>
        public IntPtr ThumbnailHandle { get; set; }
        /// <summary>
        /// Gets or sets the document name.
        /// </summary>
        public string DocumentName { get; set; }
    }
}
