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
        public void SettingDialog_FindsATextForEveryChoiceItLists()
        {
            // The settings dialog lists every member of these enums by the key in its Description.
            foreach (var type in new[] { typeof(MarketWatchAction), typeof(TradeTabAction), typeof(SymbolDisplayNameMode), typeof(PaperLayout) })
                foreach (Enum value in Enum.GetValues(type))
                    Assert.True(LocalizeDictionary.Instance.ResourceKeyExists("StringsResources", "Strings", value.GetAttributeOfType<DescriptionAttribute>().Description), type.Name + "." + value);
        }
    }
}
