/*
 * Output controller calls: two prepare checks, an install notice, a restart, the manifest URL,
 * usage tracking and a DLL signature check. The interface is marked SecurityCritical.
 */
using System.Security;
using CodeGeneration;

namespace SnagitCommonDotNet.Outputs
{
    [GenerateInteropController,SecurityCritical]
	public interface IOutputController
	{
	    bool PrepareScreencast();
        bool PrepareRelay();
	    void NotifyOutputInstalled(string outputId);
	    void TryToRestartSnagit();
	    string GetOutputManifestUrl();
	    void TrackOutput(string outputId);
	    bool VerifySignature(string dllPath);
    }
}
