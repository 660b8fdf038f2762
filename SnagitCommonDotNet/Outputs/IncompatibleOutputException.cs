using System;
namespace SnagitCommonDotNet.Outputs
{
    /// <summary>
    /// Thrown when an Output is not backwards compatible with a handler which uses <see cref="DocumentFormat" />
    /// </summary>
    [Serializable]
    class IncompatibleOutputException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IncompatibleOutputException" /> class
        /// </summary>
        public IncompatibleOutputException() : base() { }
    }
}
