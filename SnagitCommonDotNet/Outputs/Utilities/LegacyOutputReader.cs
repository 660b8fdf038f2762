/*
 * Collects the ids of outputs installed in the legacy layout. Each subfolder of the legacy install
 * directory that contains a Package.xml contributes the id attribute of that file's first
 * component element. Subfolders with a missing file, unreadable XML or an empty id are skipped. A
 * missing install directory gives an empty list, so the result is never null.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using SnagitCommonDotNet.Utilities;

namespace SnagitCommonDotNet.Outputs.Utilities
{
    internal class LegacyOutputReader : ILegacyOutputReader
    {
        private readonly ISnagitPaths _paths;
        private readonly IDirectory _directory;
        private const string PackageXmlFileName = "Package.xml";

        public LegacyOutputReader(ISnagitPaths paths, IDirectory directory)
        {
            _paths = paths;
            _directory = directory;
        }

        public List<string> GetInstalledLegacyOutputIds()
        {
            var legacyOutputInstallDirectory = _paths.LegacyOutputInstallDirectory;
            if (!_directory.Exists(legacyOutputInstallDirectory))
            {
                return new List<string>();
            }
            var childDirectories = _directory.GetDirectories(legacyOutputInstallDirectory);
            var outputIds = new List<string>();
            foreach (var childDir in childDirectories)
            {
                // The name match uses string equality, which is case-sensitive, so a file named
                // package.xml would not count.
                var packageXmlLocation = _directory.GetFiles(childDir).FirstOrDefault(file => Path.GetFileName(file) == PackageXmlFileName);
                if (!string.IsNullOrEmpty(packageXmlLocation))
                {
                    var id = GetIdFromPackageXml(packageXmlLocation);
                    if (!string.IsNullOrEmpty(id))
                    {
                        // Two folders declaring the same id each add it, so duplicates are kept.
                        outputIds.Add(id);
                    }
                }
            }
            return outputIds;
        }

        private static string GetIdFromPackageXml(string packageXml)
        {
            try
            {
                var doc = new XmlDocument();
                // A null XmlResolver stops the loader from fetching external DTDs or entities that
                // the file references.
                doc.XmlResolver = null;
                doc.Load(packageXml);
                // Example: if the first component element is <component id="abc">, the result is
                // abc. A file with no component element or no id attribute yields an empty string,
                // which the caller drops.
                return doc.GetElementsByTagName("component").Item(0)?.Attributes?["id"]?.Value ?? string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
