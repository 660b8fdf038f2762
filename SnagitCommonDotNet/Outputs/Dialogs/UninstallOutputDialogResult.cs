/*
 * Choices returned by an uninstall dialog; Cancel is 0 and so the default.
 */
namespace SnagitCommonDotNet.Outputs.Dialogs
{
	public enum UninstallOutputDialogResult
	{
		Cancel,
		Uninstall,
		UninstallAndRestart
	}
}
