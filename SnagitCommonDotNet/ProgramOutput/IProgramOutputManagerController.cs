/*
 * Checks whether a given executable exists; the interface is marked SecurityCritical.
 */
using System.Security;
using CodeGeneration;

namespace SnagitCommonDotNet.ProgramOutput
{
    [GenerateInteropController, SecurityCritical]
	public interface IProgramOutputManagerController
	{
		bool ProgramExists(string executable);
	}
}
