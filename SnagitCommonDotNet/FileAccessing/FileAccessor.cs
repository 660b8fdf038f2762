using System.IO;

namespace SnagitCommonDotNet.FileAccessing
{
    internal class FileAccessor : IFileAccessor
    {
        /// <inheritdoc />
        public string ReadAllText(string filepath)
        {
            // Any read failure, such as a missing file or denied access, is swallowed and reported
            // as an empty string.
            try
            {
                return File.ReadAllText(filepath);
            }
            catch
            {
                // Do Nothing
            }
            return string.Empty;
        }

        /// <inheritdoc />
        public void WriteAllText(string filepath, string contents)
        {
            // Write failures, such as a missing folder or denied access, reach the caller, so it
            // knows the contents were not saved.
            File.WriteAllText(filepath, contents);
        }
    }
}
