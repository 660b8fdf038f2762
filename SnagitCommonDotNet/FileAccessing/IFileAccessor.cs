/*
 * Reads or writes the whole text of a file, by path, in one call.
 */
namespace SnagitCommonDotNet.FileAccessing
{
	public interface IFileAccessor
	{
		string ReadAllText(string filepath);
		void WriteAllText(string filepath, string contents);
	}
}
