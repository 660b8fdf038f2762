/*
 * Implements IOutputIdProvider by returning, from each property, the same-named constant in
 * OutputIds unchanged. The values are identical to reading OutputIds directly, but callers can
 * depend on the interface and receive this class through injection.
 */
namespace SnagitCommonDotNet.Outputs
{
    internal class OutputIdProvider : IOutputIdProvider
    {
        #region Built-in Outputs
        /// <summary>
        /// The getters are expression-bodied, so each read goes to OutputIds at call time and this
        /// instance caches nothing.
        /// </summary>
        public string EmailId => OutputIds.EmailId;

        public string FtpId => OutputIds.FtpId;

        public string ProgramId => OutputIds.ProgramId;

        public string ClipboardId => OutputIds.ClipboardId;

        public string FileId => OutputIds.FileId;

        public string PrintId => OutputIds.PrintId;
        #endregion

        #region Added Outputs
        public string WordId => OutputIds.WordId;

        public string PowerpointId => OutputIds.PowerpointId;

        public string ExcelId => OutputIds.ExcelId;

        public string Onenote2013Id => OutputIds.Onenote2013Id;

        public string ScreencastId => OutputIds.ScreencastId;

        public string CamtasiaId => OutputIds.CamtasiaId;

        public string YoutubeId => OutputIds.YoutubeId;

        public string GoogleDriveId => OutputIds.GoogleDriveId;

        public string EvernoteId => OutputIds.EvernoteId;

        public string FacebookId => OutputIds.FacebookId;

        public string TwitterId => OutputIds.TwitterId;

        public string RelayId => OutputIds.RelayId;

        public string DropboxId => OutputIds.DropboxId;
        #endregion
    }
}
