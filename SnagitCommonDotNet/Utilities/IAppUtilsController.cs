/*
 * Answers three app-level yes-or-no checks: beta state, the registration dialog and auto-update
 * support.
 */
using CodeGeneration;

namespace SnagitCommonDotNet.Utilities
{
	[GenerateInteropController]
	public interface IAppUtilsController
	{
		bool IsBetaActive();
		bool AllowRegistrationDialog();
		bool AllowAutoUpdateSupport();
	}
}
