using Xunit;

namespace Tests.SelectionRes
{
    public class ResourcesTests
    {
        [Fact]
        public void ReadsTheTextOfAKeyFromTheEmbeddedResources()
        {
            // The expected text is the value stored under this key, read through the generated
            // accessor.
            Assert.Equal("Finish", global::SelectionRes.Resources.MultiRegionFinishButtonText);
        }
    }
}
