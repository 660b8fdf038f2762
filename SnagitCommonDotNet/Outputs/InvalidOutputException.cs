using System;
namespace SnagitCommonDotNet.Outputs
{
    /// <summary>
    /// Thrown when an Output is incorrectly declared.  If this exception is encountered, it means that Snagit was unable to identify which formats correspond to the methods defined in <see cref="ISnagitDocumentHandler"/>
    /// </summary>
    [Serializable]
    class InvalidOutputException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidOutputException" /> class
        /// </summary>
        public InvalidOutputException() : base() { }
    }
}
