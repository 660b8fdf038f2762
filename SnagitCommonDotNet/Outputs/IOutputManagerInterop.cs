/*
 * Loads the built-in and installed outputs and answers queries by id. LoadBuiltInOutput takes a
 * native icon handle and DocumentShareType flags, which may combine several kinds.
 */
using System;
using CodeGeneration;

namespace SnagitCommonDotNet.Outputs
{
	[GenerateInteropInterface]
	public interface IOutputManagerInterop
	{
		void LoadBuiltInOutput(string id, string title, string description, IntPtr iconHandle, DocumentShareType shareTypes);
		void LoadInstalledOutputs();
		StringListContainer GetSupportedImageExtensions(string outputId);
		bool IsValidOutputId(string outputId);
		bool CanEditOutputs();
        string GetOutputTitleById(string id);
        string GetOutputIconLocationById(string id);
	}
}
