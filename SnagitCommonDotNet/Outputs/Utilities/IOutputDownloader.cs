/*
 * Downloads the output manifest, and a package from a URL; both return a Task of string.
 */
using System.Threading.Tasks;

namespace SnagitCommonDotNet.Outputs.Utilities
{
	internal interface IOutputDownloader
	{
		Task<string> DownloadOutputManifestXmlAsync();
		Task<string> DownloadOutputPackageAsync(string url);
	}
}
