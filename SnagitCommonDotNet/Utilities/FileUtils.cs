using System;
using System.IO;

namespace SnagitCommonDotNet.Utilities
{
	public static class FileUtils
	{
		/// <summary>
		/// Deletes the file; a file that can't be deleted is left as it is.
		/// </summary>
		public static void FileDeleteIgnoreError(string path)
		{
			try
			{
				File.Delete(path);
			}
			catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
			{
			}
		}
	}
}
