/*
 * Turns a merger-or-acquisition view model into the label and value rows of a DetailsWindow,
 * skipping every value that is null or empty. Labels are looked up in the Strings localization
 * dictionary once, while the window is built, so the rows keep the language that was current at
 * that moment.
 */
using System.Collections.Generic;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Core.ViewModels;

namespace ZalraVo.Terminal.PagesCollection.News
{
    /// <summary>
    /// The details of a merger or acquisition; a row appears only when its value is known.
    /// </summary>
    public class MergerAndAcquisitionsDetails : DetailsWindow
    {
        public MergerAndAcquisitionsDetails(MergerAndAcquisitionViewModel vm)
            : base(vm.Title, GenerateProperties(vm))
        {
        }

        private static List<PropertyRow> GenerateProperties(MergerAndAcquisitionViewModel vm)
        {
            var rows = new List<PropertyRow>();
            // The local function adds to the list it closes over, so the order of the Add calls
            // below is the order of the rows on screen.
            void Add(string key, string value)
            {
                if (!string.IsNullOrEmpty(value))
                    rows.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", key, null), value));
            }

            Add("announceDateColon", vm.AnnounceDateAsString);
            Add("actionTypeColon", vm.ActionType);
            Add("actionStatusColon", vm.ActionStatus);
            Add("acquirerSymbolColon", vm.AcquirerSymbolName);
            Add("acquirerCompanyNameColon", vm.AcquirerName);
            // The null-conditional call keeps a missing id null, and Add then skips the row.
            Add("acquirerCompanyIdColon", vm.AcquirerCompanyId?.ToString());
            Add("targetSymbolColon", vm.TargetSymbolName);
            Add("targetCompanyNameColon", vm.TargetName);
            Add("targetCompanyIdColon", vm.TargetCompanyId?.ToString());
            // The price row depends on the numeric value, and Add still skips an empty text. With
            // a currency, 12.50 and USD become the value "12.50 USD".
            if (vm.PurchasePricePerShare != null)
                Add("purchasePricePerShare", vm.IsPricePerShareCurrencyExist ? $"{vm.PurchasePricePerShareAsString} {vm.PricePerShareCurrency}" : vm.PurchasePricePerShareAsString);
            Add("updatedColon", vm.UpdatedAsString);
            Add("keyColon", vm.Key);
            Add("subkeyColon", vm.Subkey);
            Add("actionNoteColon", vm.ActionNotes);
            Add("newsReferenceColon", vm.NewsReferences);
            return rows;
        }
    }
}
