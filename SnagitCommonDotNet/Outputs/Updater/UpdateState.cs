/*
 * Update progress states; None is 0 and so the default.
 */
namespace SnagitCommonDotNet.Outputs.Updater
{
	public enum UpdateState { None, Available, InProgress, PendingRestart, NotAvailable }
}
