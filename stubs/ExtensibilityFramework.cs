// Stand-in for the vendor's ObsaDex.ExtensibilityFramework: the contracts that output and import
// plug-ins implement, found with MEF in the folders they are installed in.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ObsaDex.ExtensibilityFramework
{
    /// <summary>A plug-in feature; every implementer is a MEF export of this contract.</summary>
    [InheritedExport(typeof(IFeature))]
    public interface IFeature
    {
    }

    /// <summary>The version of this framework a plug-in assembly was built against.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class FeatureMetadataAttribute : Attribute
    {
        public FeatureMetadataAttribute(string architectureVersion)
        {
            ArchitectureVersion = architectureVersion;
        }

        public string ArchitectureVersion { get; }
    }

    public interface IAppContext
    {
    }

    public interface IAppContextProvider
    {
        T GetContext<T>() where T : IAppContext;
    }
}

namespace ObsaDex.ExtensibilityFramework.Composition
{
    public interface IFeatureProvider
    {
        IAppContextProvider AppContextProvider { set; }
        void AddFeatures(IEnumerable<IFeature> features);
        IEnumerable<T> GetModules<T>();
    }

    /// <summary>
    /// A catalog of the assemblies in a folder that leaves out those that fail to load.
    /// </summary>
    public class SafeDirectoryCatalog : AggregateCatalog
    {
        public SafeDirectoryCatalog(string directory)
        {
            foreach (var file in Directory.GetFiles(directory, "*.dll"))
            {
                try
                {
                    var catalog = new AssemblyCatalog(Assembly.LoadFrom(file));
                    // Reading the parts loads the types, which fails for a broken assembly.
                    catalog.Parts.ToList();
                    Catalogs.Add(catalog);
                }
                catch (Exception ex) when (ex is BadImageFormatException || ex is ReflectionTypeLoadException || ex is FileLoadException || ex is TypeLoadException)
                {
                }
            }
        }
    }
}

namespace ObsaDex.ExtensibilityFramework.Outputs
{
    /// <summary>The id of an output; the attribute goes on the plug-in's output class.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class OutputMetadataAttribute : Attribute
    {
        public OutputMetadataAttribute(string id)
        {
            Id = id;
        }

        public string Id { get; }
    }

    /// <summary>
    /// The base class of an output plug-in: what it is, what it accepts, and how it shares files.
    /// </summary>
    public abstract class ObsaDexOutput : IFeature
    {
        public virtual string Id => GetType().GetCustomAttribute<OutputMetadataAttribute>()?.Id;
        public abstract string Name { get; }
        public virtual string Description => string.Empty;
        public virtual Version Version => GetType().Assembly.GetName().Version;
        public virtual bool CanShowOptions => false;
        public virtual bool HasMenu => false;
        public virtual bool SupportsImages => false;
        public virtual bool SupportsAnimatedGifs => false;
        public virtual bool SupportsVideos => false;
        public virtual bool CanReportProgress => false;
        public virtual bool CanCancel => false;
        public virtual OutputThreadingMode ThreadingMode => OutputThreadingMode.SameThread;
        public virtual IEnumerable<FileFormat> SupportedFileFormats => Enumerable.Empty<FileFormat>();

        /// <summary>Where the output asks for its context, such as GetContext&lt;IOutputContext&gt;(); the program sets it.</summary>
        public IAppContextProvider AppContextProvider { get; set; }

        public virtual void ShowOptions()
        {
        }

        public virtual IEnumerable<IOutputMenuItem> GetMenu()
        {
            return null;
        }

        public abstract IEnumerable<OutputResultInfo> TryOutput(List<FileMetadata> files, IOutputListener listener, CancellationToken token);

        public virtual Task<IEnumerable<OutputResultInfo>> TryOutputAsync(List<FileMetadata> files, IOutputListener listener, CancellationToken token)
        {
            return Task.Run(() => TryOutput(files, listener, token), token);
        }
    }

    public interface IOutputContext : IAppContext
    {
        IntPtr GetParentWindowHwnd();
        string GetPreferencesDirectory(string id);
    }

    /// <summary>What an output may tell the program while it runs.</summary>
    public interface IOutputListener
    {
        void ReportOutputProgress(int progress, int fileIdx);
        void ForceCleanupAfterOutput();
    }

    public enum OutputThreadingMode
    {
        SameThread,
        NewThread,
        AsyncCall,
    }

    /// <summary>None is the default: neither success nor failure.</summary>
    public enum OutputResult
    {
        None,
        Success,
        Failure,
    }

    public struct OutputResultInfo
    {
        public OutputResult Result { get; set; }
        public object ClipboardData { get; set; }
        public string OutputLocation { get; set; }
        public string Message { get; set; }
        public Action OpenOutputDestinationAction { get; set; }
    }

    public abstract class FileMetadata
    {
        protected FileMetadata(string fileLocation, double fileSize, Size dimensions)
        {
            FileLocation = fileLocation;
            FileSize = fileSize;
            Dimensions = dimensions;
        }

        public string FileLocation { get; }
        public double FileSize { get; }
        public Size Dimensions { get; }
    }

    public class ImageMetadata : FileMetadata
    {
        public ImageMetadata(string fileLocation, double fileSize, Size dimensions, FileFormat fileFormat)
            : base(fileLocation, fileSize, dimensions)
        {
            FileFormat = fileFormat;
        }

        public FileFormat FileFormat { get; }
    }

    public class AnimatedGifMetadata : FileMetadata
    {
        public AnimatedGifMetadata(string fileLocation, double fileSize, Size dimensions)
            : base(fileLocation, fileSize, dimensions)
        {
        }
    }

    public class VideoMetadata : FileMetadata
    {
        public VideoMetadata(string fileLocation, TimeSpan duration, double fileSize, Size dimensions, FileFormat fileFormat)
            : base(fileLocation, fileSize, dimensions)
        {
            Duration = duration;
            FileFormat = fileFormat;
        }

        public TimeSpan Duration { get; }
        public FileFormat FileFormat { get; }
    }

    public enum FileFormat
    {
        Unknown,
        Png,
        Jpg,
        Gif,
        Bmp,
        Tif,
        Mp4,
    }

    public enum FileFormatType
    {
        Image,
        Video,
    }

    public static class FileFormatExtensions
    {
        public static bool IsOfType(this FileFormat format, FileFormatType type)
        {
            return format == FileFormat.Mp4 ? type == FileFormatType.Video : format != FileFormat.Unknown && type == FileFormatType.Image;
        }

        /// <summary>The file extensions of a format, with their leading dot.</summary>
        public static IEnumerable<string> GetExtensions(this FileFormat format)
        {
            switch (format)
            {
                case FileFormat.Jpg:
                    return new[] { ".jpg", ".jpeg" };
                case FileFormat.Tif:
                    return new[] { ".tif", ".tiff" };
                case FileFormat.Unknown:
                    return Enumerable.Empty<string>();
                default:
                    return new[] { "." + format.ToString().ToLowerInvariant() };
            }
        }
    }

    public interface IOutputMenuItem
    {
    }

    public enum MenuItemOutputTiming
    {
        NoOutputTrigger,
        OutputBeforeCallback,
        OutputAfterCallback,
    }

    /// <summary>A menu entry of an output; other menu items are separators.</summary>
    public class ButtonOutputMenuItem : IOutputMenuItem
    {
        public string Text { get; set; }
        public MenuItemOutputTiming OutputTiming { get; set; }
        public Action Callback { get; set; }
    }
}

namespace ObsaDex.ExtensibilityFramework.Outputs.Import
{
    /// <summary>The base class of an import plug-in.</summary>
    public abstract class ObsaDexImport : IFeature
    {
    }
}
