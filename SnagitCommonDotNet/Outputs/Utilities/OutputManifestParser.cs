/*
 * Parses a manifest XML string into entries that each hold an id, a version and a package URL. The
 * constructor throws XmlException for malformed input, including an empty string.
 * GetManifestEntries reads each child of the document's first node. It skips, without any error, a
 * child that lacks an id attribute, a version element that parses, or a file element.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace SnagitCommonDotNet.Outputs.Utilities
{
    internal struct OutputManifestEntry
    {
        public string Id { get; set; }
        public System.Version Version { get; set; }
        public string PackageUrl { get; set; }
    }

    internal class OutputManifestParser
    {
        private readonly XmlDocument _manifestXml = new XmlDocument();

        public OutputManifestParser(string manifestXml)
        {
            // A null XmlResolver keeps LoadXml from resolving external DTDs or entities.
            _manifestXml.XmlResolver = null;
            _manifestXml.LoadXml(manifestXml);
        }

        public IEnumerable<OutputManifestEntry> GetManifestEntries()
        {
            var entries = new List<OutputManifestEntry>();
            foreach (XmlNode node in _manifestXml.FirstChild.ChildNodes)
            {
                try
                {
                    var nodeChildren = node.ChildNodes.OfType<XmlNode>();
                    var entry = new OutputManifestEntry
                    {
                        Id = node.Attributes["id"].InnerText,
                        Version = System.Version.Parse(nodeChildren.FirstOrDefault(x => x.Name == "version").InnerText),
                        PackageUrl = nodeChildren.FirstOrDefault(x => x.Name == "file").InnerText
                    };
                    entries.Add(entry);
                }
                catch { }
            }
            return entries;
        }
    }
}
