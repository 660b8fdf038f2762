using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SnagitCommonDotNet.Utilities
{
	/// <summary>
	/// Directory operations that never throw: each reports whether it succeeded.
	/// </summary>
	public class SafeDirectory : IDirectory
	{
		private static bool Try(Action action)
		{
			try
			{
				action();
				return true;
			}
			catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
			{
				return false;
			}
		}

		/// <summary>
		/// Moves the whole tree; across volumes it copies, then deletes the source.
		/// </summary>
		public bool Move(string source, string destination)
		{
			return Try(() => Directory.Move(source, destination)) ||
				(Copy(source, destination) && DeleteIfExists(source));
		}

		/// <summary>
		/// Copies the whole tree, merging into the destination and overwriting files.
		/// </summary>
		public bool Copy(string source, string destination)
		{
			return Try(() =>
			{
				Directory.CreateDirectory(destination);
				foreach (var file in Directory.GetFiles(source))
					File.Copy(file, Path.Combine(destination, Path.GetFileName(file)), true);
				foreach (var directory in Directory.GetDirectories(source))
				{
					if (!Copy(directory, Path.Combine(destination, Path.GetFileName(directory))))
						throw new IOException(directory);
				}
			});
		}

		public bool CreateDirectoryIfItDoesntExists(string directoryPath)
		{
			return Try(() => Directory.CreateDirectory(directoryPath));
		}

		/// <summary>
		/// True when the directory is gone afterwards, including when it was never there.
		/// </summary>
		public bool DeleteIfExists(string directoryPath)
		{
			return Try(() =>
			{
				if (Directory.Exists(directoryPath))
					Directory.Delete(directoryPath, true);
			});
		}

		public bool Exists(string directoryPath)
		{
			return Directory.Exists(directoryPath);
		}

		/// <summary>
		/// Writes and deletes a probe file in the directory.
		/// </summary>
		public bool CanWriteToDirectory(string directoryPath)
		{
			var probe = Path.Combine(directoryPath, Path.GetRandomFileName());
			return Try(() =>
			{
				File.WriteAllText(probe, string.Empty);
				File.Delete(probe);
			});
		}

		/// <summary>
		/// Empty when the directory can't be read.
		/// </summary>
		public IEnumerable<string> GetDirectories(string path)
		{
			var directories = Enumerable.Empty<string>();
			Try(() => directories = Directory.GetDirectories(path));
			return directories;
		}

		public IEnumerable<string> GetFiles(string path)
		{
			var files = Enumerable.Empty<string>();
			Try(() => files = Directory.GetFiles(path));
			return files;
		}
	}
}
