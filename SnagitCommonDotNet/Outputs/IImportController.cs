/*
 * Reports a finished import with the file paths, the file names and the importer's id.
 */
using CodeGeneration;

namespace SnagitCommonDotNet.Outputs
{
	[GenerateInteropController]
	public interface IImportController
	{
		void ImportComplete(StringListContainer filePaths, StringListContainer fileNames, string importerId);
	}
}
