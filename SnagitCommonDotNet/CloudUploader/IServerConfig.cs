/*
 * A factory builds an IServerConfig holding client id, secret, scope and redirect URL, plus the
 * Api, Sts, Storage and Metadata base URLs.
 */
namespace SnagitCommonDotNet.CloudUploader
{
    public interface IServerConfig
    {
        string ClientId { get; }
        string ClientSecret { get; }
        string Scope { get; }

        string ApiBaseUrl { get; }
        string StsBaseUrl { get; }
        string StorageBaseUrl { get; }
        string RedirectUrl { get; }
        string MetadataBaseUrl { get; }
    }

    public interface IServerFactory
    {
        IServerConfig MakeServerConfiguration();
    }
}
