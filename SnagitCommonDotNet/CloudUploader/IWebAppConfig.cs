/*
 * Identifies the project and scene for an upload, plus free-form string metadata.
 */
using System.Collections.Generic;

namespace SnagitCommonDotNet.CloudUploader
{
    public interface IWebAppConfig
    {
        string ProjectId { get; set; }
        string SceneId { get; set; }
        Dictionary<string, string> Metadata { get; set; }
    }
}
