/*
 * Exposes output ids as string properties. Each name matches a constant in OutputIds, which also
 * holds a OneDriveId that has no property here.
 */
using CodeGeneration;

namespace SnagitCommonDotNet.Outputs
{
	[GenerateInteropInterface]
	public interface IOutputIdProvider
	{
		string EmailId { get; }
		string FtpId { get; }
		string ProgramId { get; }
		string ClipboardId { get; }
		string FileId { get; }
		string PrintId { get; }
		string WordId { get; }
		string PowerpointId { get; }
		string ExcelId { get; }
		string Onenote2013Id { get; }
		string ScreencastId { get; }
		string CamtasiaId { get; }
		string YoutubeId { get; }
		string GoogleDriveId { get; }
		string EvernoteId { get; }
		string FacebookId { get; }
		string TwitterId { get; }
		string RelayId { get; }
        string DropboxId { get; }
	}
}
