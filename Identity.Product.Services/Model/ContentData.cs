using System.Windows.Media;

using Identity.Product.UI.Interfaces;

namespace Identity.Product.Services.Model
{
    /// <summary>
    /// Holds the text and image for one content panel in the UI.
    /// </summary>
    public sealed class ContentData : IContent
    {
        public string Headline { get; set; }
        public string BodyText { get; set; }
        public ImageSource Image { get; set; }
        public bool ImageAboveHeadline { get; set; }
    }
}
