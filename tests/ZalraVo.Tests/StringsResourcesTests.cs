using System;
using System.ComponentModel;
using WPFLocalizeExtension.Engine;
using Xunit;
using ZalraVo.Terminal.Common.BusinessObjects;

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

        [Fact]
        public void SettingDialog_FindsATextForEveryChoiceItLists()
        {
            // The settings dialog lists every member of these enums by the key in its Description.
            foreach (var type in new[] { typeof(MarketWatchAction), typeof(TradeTabAction), typeof(SymbolDisplayNameMode), typeof(PaperLayout) })
                foreach (Enum value in Enum.GetValues(type))
                    Assert.True(LocalizeDictionary.Instance.ResourceKeyExists("StringsResources", "Strings", value.GetAttributeOfType<DescriptionAttribute>().Description), type.Name + "." + value);
        }
    }
}
