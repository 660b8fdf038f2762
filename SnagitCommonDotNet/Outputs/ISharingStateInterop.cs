/*
 * Holds a write-only share type and preset visibility, plus a read-only progress flag and the
 * video document being output.
 */
using CodeGeneration;

namespace SnagitCommonDotNet.Outputs
{
	[GenerateInteropInterface]
	public interface ISharingStateInterop
	{
		DocumentShareType CurrentDocumentShareType { set; }
		bool FinishPresetVisible { set; }
		bool OutputInProgress { get; }
		string VideoDocumentBeingOutput { get; }
	}
}
