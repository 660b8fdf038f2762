/*
 * Six directory actions and checks each return a bool, and two more list a path's subdirectories
 * and files as IEnumerable<string>.
 */
using System.Collections.Generic;

namespace SnagitCommonDotNet.Utilities
{
	public interface IDirectory
	{
		bool Move(string source, string destination);
		bool Copy(string source, string destination);
		bool CreateDirectoryIfItDoesntExists(string directoryPath);
		bool DeleteIfExists(string directoryPath);
		bool Exists(string directoryPath);
		bool CanWriteToDirectory(string directoryPath);
		IEnumerable<string> GetDirectories(string path);
		IEnumerable<string> GetFiles(string path);
	}
}
