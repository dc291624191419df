using WPFLocalizeExtension.Engine;
using Xunit;

namespace ZalraVo.Tests
{
    public class StringsResourcesTests
    {
        [Fact]
        public void LocalizeDictionary_ReadsTheTextOfAKeyFromStringsResources()
        {
            // The stand-in finds the StringsResources assembly by name and reads its Strings.resx.
            Assert.Equal("Upcoming M&A", LocalizeDictionary.GetLocalizedString("Strings", "upcomingMa"));
        }
    }
}
