using ObsaDex.CloudServices.Api.OAuth;
namespace SnagitCommonDotNet.CloudUploader
{
    /// <summary>
    /// Token used in authentication protocols.
    /// </summary>
    public interface IToken
    {
        System.DateTime CreationTime { get; set; }
        string Scope { get; set; }
        string AccessToken { get; set; }       // access token to use in calls to apps
        string TokenType { get; set; }     // token type (should always be "Bearer")
        /// <summary>
        /// Expiry is relative, so an absolute expiry needs CreationTime plus ExpiresIn seconds; for
        /// example, 3600 means one hour after creation.
        /// </summary>
        int ExpiresIn { get; set; }               // time, in seconds until token expires
        string RefreshToken { get; set; }       // refresh token to use to renew access token
        string ObsadexId { get; set; }
        string EmailAddress { get; set; }
        string DisplayName { get; set; }
        /// <summary>
        /// This is a string, not a bool, so callers must interpret its text themselves.
        /// </summary>
        string IsActivated { get; set; }

        /// <summary>
        /// Converts to the access token type of the cloud-services API.
        /// </summary>
        ObsaDexAccessToken ToObsaDexAccessToken();
    }
}
