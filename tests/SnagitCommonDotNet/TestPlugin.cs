using System.CodeDom.Compiler;
using System.IO;
using Microsoft.CSharp;
using ObsaDex.ExtensibilityFramework.Outputs;

namespace Tests.SnagitCommonDotNet
{
    /// <summary>
    /// Compiles a small output plug-in into a folder, as a package would hold it.
    /// </summary>
    internal static class TestPlugin
    {
        /// <summary>
        /// Fixed so that the tests can compare resolved ids against it.
        /// </summary>
        public const string Id = "{5C1D3E0A-7B2F-4C11-9A0E-1F2D3C4B5A69}";

        /// <summary>
        /// The default architecture version is one the metadata reader accepts; withOutput false
        /// leaves only the feature metadata.
        /// </summary>
        public static string Build(string folder, string architectureVersion = "0.10.0.1", bool withOutput = true)
        {
            Directory.CreateDirectory(folder);
            // Doubled braces emit literal ones; Id inside the generated TryOutput is the plug-in's
            // own member, not an interpolated value.
            var source = $@"
using System.Collections.Generic;
using System.Threading;
using ObsaDex.ExtensibilityFramework;
using ObsaDex.ExtensibilityFramework.Outputs;

[FeatureMetadata(""{architectureVersion}"")]
public class PluginInfo {{ }}
" + (withOutput ? $@"
[OutputMetadata(""{Id}"")]
public class TestOutput : ObsaDexOutput
{{
    public override string Name => ""Test Output"";
    public override bool SupportsImages => true;
    public override IEnumerable<FileFormat> SupportedFileFormats => new[] {{ FileFormat.Png, FileFormat.Jpg, FileFormat.Mp4 }};
    public override IEnumerable<OutputResultInfo> TryOutput(List<FileMetadata> files, IOutputListener listener, CancellationToken token)
    {{
        var context = AppContextProvider.GetContext<IOutputContext>();
        return new[] {{ new OutputResultInfo {{ Result = OutputResult.Success, Message = context.GetParentWindowHwnd().ToString(), OutputLocation = context.GetPreferencesDirectory(Id) }} }};
    }}
}}" : "");
            // The returned path is what the metadata reader must report as the main dll.
            var dll = Path.Combine(folder, "TestOutput.dll");
            var parameters = new CompilerParameters(new[] { typeof(ObsaDexOutput).Assembly.Location, typeof(System.Windows.Size).Assembly.Location, "System.dll", "System.Core.dll" }, dll);
            var result = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, source);
            if (result.Errors.HasErrors)
                throw new System.InvalidOperationException(result.Errors[0].ToString());
            return dll;
        }
    }
}
