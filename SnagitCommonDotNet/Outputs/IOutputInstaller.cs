/*
 * Adds an InstallationComplete event to the interop installer calls.
 */
using System;

namespace SnagitCommonDotNet.Outputs
{
	public interface IOutputInstaller : IOutputInstallerInterop
	{
		event EventHandler InstallationComplete;
	}
}
