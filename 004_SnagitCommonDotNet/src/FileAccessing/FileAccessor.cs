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
            // Write failures are swallowed, so callers cannot tell whether the contents were
            // saved.
            try
            {
                File.WriteAllText(filepath, contents);
            }
            catch
            {
                // Do Nothing
            }
        }
    }
}
