/*
 * Downloads the output manifest as text and output packages as files in the temp folder, creating
 * a new HttpClient for each call. An HTTP request failure is turned into an empty string, which
 * callers treat as no result.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace SnagitCommonDotNet.Outputs.Utilities
{
    internal class OutputDownloader : IOutputDownloader
    {
        private readonly IOutputController _outputController;
        public OutputDownloader(IOutputController outputController)
        {
            _outputController = outputController;
        }

        public async Task<string> DownloadOutputManifestXmlAsync()
        {
            // The manifest address is fetched from the output controller on every call and is not
            // cached here.
            var url = _outputController.GetOutputManifestUrl();
            using (var client = new HttpClient())
            {
                try
                {
                    return await client.GetStringAsync(url);
                }
                catch (HttpRequestException)
                {
                    return string.Empty;
                }
            }
        }

        public async Task<string> DownloadOutputPackageAsync(string url)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    var packageBytes = await client.GetByteArrayAsync(url);
                    // GetTempFileName creates an empty .tmp file. The bytes are written into it,
                    // and the file is then renamed to carry OutputInstaller.PackageExtension, for
                    // example tmpAB12.tmp becomes tmpAB12 with that extension.
                    var file = System.IO.Path.GetTempFileName();
                    System.IO.File.WriteAllBytes(file, packageBytes);
                    var newFilename = System.IO.Path.ChangeExtension(file, OutputInstaller.PackageExtension);
                    System.IO.File.Move(file, newFilename);
                    // The caller owns the returned file; OutputUpdater deletes it after
                    // installation completes.
                    return newFilename;
                }
            }
            catch (HttpRequestException)
            {
                return string.Empty;
            }
        }
    }
}
