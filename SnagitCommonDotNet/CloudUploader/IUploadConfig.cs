/*
 * Settings for one upload: which server tier and language to target, whether to show progress or
 * delete the source file, and the source and target file names.
 */
namespace SnagitCommonDotNet.CloudUploader
{
    public enum ServerType
    {
        Development,
        Stage,
        Live
    };

    public enum LanguageType
    {
        English,
        German,
        Japanese
    }

    public interface IUploadConfig
    {
        ServerType TargetServer { get; set; }
        LanguageType TargetLanguage { get; set; }
        bool ShowUploadProgress { get; set; }
        bool AutoDeleteSourceFile { get; set; }
        string SourceFile { get; set; }
        string TargetFilename { get; set; }
    }
}
