using System.Linq;
using ZalraVo.Terminal.Common.BusinessObjects;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.ToolBar
{
    public partial class ToolBarControl
    {
        /// <summary>
        /// The items of the mode combo: the localized texts of the three modes whose names are
        /// string keys, which TradingModeCombobox_OnSelectionChanged matches back to the mode.
        /// </summary>
        public static string[] TradingModeTitles =>
            new[] { OneClickTradingModes.confirmTradeRequest, OneClickTradingModes.oneClickTrading, OneClickTradingModes.doubleClickTrading }
                .Select(mode => LocalizeDictionary.GetLocalizedString("Strings", mode.ToString()))
                .ToArray();
    }
}
