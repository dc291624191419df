/*
 * Builds three lists of labeled rows describing one upcoming IPO from a single IpoViewModel:
 * company details, deal terms and financial figures. Each class works the same way.
 * GenerateProperties empties its Items and then appends one row per field in a fixed order. Each
 * label is fetched by key from the localization engine's "Strings" dictionary at the moment of the
 * call. To show another IPO, the caller calls GenerateProperties again with that IpoViewModel.
 */
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.Core.ViewModels
{
    public class UpcomingIpoCommonItemsViewModel : ClipboardCollectionViewModel
    {
        /// <summary>
        /// Clearing first makes each call replace the list rather than append to it, so after any
        /// call it holds exactly nine rows for the given IPO.
        /// </summary>
        public void GenerateProperties(IpoViewModel vm)
        {
            // Clear runs before any field of vm is read, so a null vm throws on the first row and
            // leaves the list empty instead of still showing the previous IPO.
            Items.Clear();

            Items.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "symbolColon", null), vm.SymbolName, PropertyRowType.String));
            Items.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "marketColon", null), vm.Market, PropertyRowType.String));
            // Numeric fields here are converted with ToString, while the deal list uses the view
            // model's preformatted AsString properties for prices and the date.
            Items.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "cikColon", null), vm.Cik.ToString(), PropertyRowType.String));
            Items.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "addressColon", null), vm.Address, PropertyRowType.String));
            Items.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "cityStateZipColon", null), vm.CityStateZip, PropertyRowType.String));
            Items.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "telephoneColon", null), vm.Phone, PropertyRowType.String));
            Items.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "ceoColon", null), vm.Ceo, PropertyRowType.String));
            Items.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "employeeCountColon", null), vm.Employees.ToString(), PropertyRowType.String));
            // This is the only row in the three lists typed as Url; every other row is typed
            // String.
            Items.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "urlColon", null), vm.Url, PropertyRowType.Url));
        }
    }

    public class UpcomingIpoDealdataItemsViewModel : ClipboardCollectionViewModel
    {
        public void GenerateProperties(IpoViewModel vm)
        {
            // The list is cleared before it is filled, as in the company list, giving fourteen
            // rows that end with the expected date.
            Items.Clear();

            Items.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "statusColon", null), vm.Status, PropertyRowType.String));
            // The low and high prices and the expected date come from AsString properties; share
            // counts, amounts and expenses go through ToString, so their text is whatever that
            // conversion yields.
            Items.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "lowPriceColon", null), vm.PriceLowAsString, PropertyRowType.String));
            Items.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "highPriceColon", null), vm.PriceHighAsString, PropertyRowType.String));
            Items.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "sharesOfferedColon", null), vm.SharesOffered.ToString(), PropertyRowType.String));
            Items.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "offerAmountColon", null), vm.OfferAmount.ToString(), PropertyRowType.String));
            Items.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "amountColon", null), vm.Amount.ToString(), PropertyRowType.String));
            // PercentOffered and the two expiration values are passed as they are, with no
            // ToString call.
            Items.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "percentOfferedColon", null), vm.PercentOffered, PropertyRowType.String));
            Items.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "totalExpensesColon", null), vm.TotalExpenses.ToString(), PropertyRowType.String));
            Items.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "sharesOverAllotedColon", null), vm.SharesOverAlloted.ToString(), PropertyRowType.String));
            Items.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "shareholderSharesOfferedColon", null), vm.ShareholderShares.ToString(), PropertyRowType.String));
            Items.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "sharesOutstandingColon", null), vm.SharesOutstanding.ToString(), PropertyRowType.String));
            Items.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "lockupPeriodExpirationColon", null), vm.LockupPeriodExpiration, PropertyRowType.String));
            Items.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "quietPeriodExpirationColon", null), vm.QuietPeriodExpiration, PropertyRowType.String));
            Items.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "expectedDateColon", null), vm.ExpectedDateAsString, PropertyRowType.String));
        }
    }

    public class UpcomingIpoFinancialItemsViewModel : ClipboardCollectionViewModel
    {
        public void GenerateProperties(IpoViewModel vm)
        {
            // The list is cleared before it is filled, like the other two, leaving five financial
            // rows, all typed String.
            Items.Clear();

            Items.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "revenueColon", null), vm.Revenue.ToString(), PropertyRowType.String));
            Items.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "netIncomeColon", null), vm.NetIncome.ToString(), PropertyRowType.String));
            Items.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "totalAssetsColon", null), vm.TotalAssets.ToString(), PropertyRowType.String));
            Items.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "totalLiabilitiesColon", null), vm.TotalLiabilities.ToString(), PropertyRowType.String));
            Items.Add(new PropertyRow(LocalizeDictionary.GetLocalizedString("Strings", "stockholdersEquityColon", null), vm.StockholderEquity.ToString(), PropertyRowType.String));
        }
    }
}
