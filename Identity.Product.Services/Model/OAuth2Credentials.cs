namespace Identity.Product.Services.Model
{
    /// <summary>
    /// OAuth2 client identifier and secret for the product.
    /// </summary>
    public class OAuth2Credentials
    {
        public string ClientIdentifier { get; set; }
        public string ClientSecretKey { get; set; }
    }
}
