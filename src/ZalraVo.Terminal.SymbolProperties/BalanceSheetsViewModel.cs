/*
 * Turns a list of balance sheets into two views for one symbol. The first is Items, one wrapper
 * per sheet. The second is a transposed text grid (Rows plus ColumnDescriptions), with one line
 * per balance-sheet field and one column per report. Update filters the list by symbol unique name
 * and by the annual/quarter period flags, newest report first, then rebuilds the columns and rows
 * and raises BalanceSheets90Updated. Toggling number abbreviation re-renders only the row text,
 * while the period flags merely raise NeedToUpdateItems, so Items changes only on the next Update
 * call. Two clipboard commands produce tab-separated text, one from grid rows supplied by a
 * callback and one from SelectedItems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Misc.ViewModels;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.SymbolProperties
{
    public class BalanceSheetsViewModel : CollectionViewModelBase<BalanceSheetViewModel>
    {
        bool _isNumberAbbreviation;
        public bool _isByTime;
        bool _isLoading;
        readonly DevExpress.Mvvm.DelegateCommand _copySelection90ToClipboardCommand;
        readonly DevExpress.Mvvm.DelegateCommand _copySelectionToClipboardCommand;

        public event Action<bool> BalanceSheets90Updated;
        public event Func<IList<string[]>> GetSelectedItems90CallBack;

        public event Action NeedToUpdateItems;

        /// <summary>
        /// Row count of the transposed grid; UpdateRows fills indices 0 through 26 by hand, so this
        /// must grow together with any added label and value line or the extra assignments throw
        /// IndexOutOfRangeException.
        /// </summary>
        private static int Grid90PropertiesCount = 27;

        public string[][] Rows { get; set; }
        /// <summary>
        /// Column headers for the grid, kept parallel to Rows: entry 0 is the blank label column
        /// and entry j+1 holds the report date of Items[j]. The same list instance is cleared and
        /// refilled rather than replaced.
        /// </summary>
        public IList<ColumnDescription> ColumnDescriptions { get; set; } = new List<ColumnDescription>();

        /// <summary>
        /// Both period kinds start enabled, so Update initially accepts annual and quarterly
        /// sheets; with both false every sheet is rejected and Items ends up empty.
        /// </summary>
        public bool _isAnnual = true;
        public bool _isQuarter = true;

        public BalanceSheetsViewModel()
        {
            // This command has no can-execute predicate; its handler checks the callback and the
            // returned selection itself.
            _copySelection90ToClipboardCommand = new DevExpress.Mvvm.DelegateCommand(OnCopySelection90ToClipboardCommand);
            // Enabled only while SelectedItems has entries; ToClipboardString also returns an
            // empty string when nothing is selected.
            _copySelectionToClipboardCommand = new DevExpress.Mvvm.DelegateCommand(OnCopySelectionToClipboardCommand, () => SelectedItems.Count > 0);
        }

        public bool IsNumberAbbreviation
        {
            get => _isNumberAbbreviation;
            set
            {
                if (_isNumberAbbreviation != value)
                {
                    _isNumberAbbreviation = value;

                    // Each item gets the flag so its *AsString properties format differently, and
                    // only then can UpdateRows rebuild the cell text; the columns are unchanged,
                    // so listeners are told false rather than true.
                    foreach (var item in Items)
                        item.IsNumberAbbreviation = value;
                    UpdateRows();
                    BalanceSheets90Updated?.Invoke(false);
                    RaisePropertyChanged(nameof(IsNumberAbbreviation));
                }
            }
        }

        public bool IsByTime
        {
            get => _isByTime;
            set
            {
                if (_isByTime != value)
                {
                    _isByTime = value;
                    RaisePropertyChanged(nameof(IsByTime));
                }
            }
        }

        public bool IsAnnual
        {
            get => _isAnnual;
            set
            {
                if (_isAnnual != value)
                {
                    _isAnnual = value;
                    RaisePropertyChanged(nameof(IsAnnual));
                    // Changing the filter does not touch Items here; subscribers are notified so
                    // the list can be re-filtered through Update.
                    NeedToUpdateItems?.Invoke();
                }
            }
        }

        public bool IsQuarter
        {
            get => _isQuarter;
            set
            {
                if (_isQuarter != value)
                {
                    _isQuarter = value;
                    RaisePropertyChanged(nameof(IsQuarter));
                    // Same as IsAnnual: only notifies, the actual filtering happens in Update.
                    NeedToUpdateItems?.Invoke();
                }
            }
        }

        public void Clear()
        {
            // Does nothing on an already empty collection, so no change notifications are raised
            // in that case.
            if (Items.Count > 0)
            {
                Items.Clear();
                RaisePropertyChanged(nameof(Items));
                RaisePropertyChanged(nameof(HeaderUpperStr));
            }
        }

        public void Update(List<BalanceSheet> balanceSheets, string uniqueSymbolName)
        {
            // Items is emptied before the argument checks, so a null list or empty symbol name
            // still leaves an empty Items, an empty column list and an empty Rows array.
            Items.Clear();
            if (balanceSheets != null && !String.IsNullOrEmpty(uniqueSymbolName))
            {
                // Descending report date puts the newest sheet in Items[0] and therefore in grid
                // column 1; for sheets A (older) and B (newer) the columns become blank, B's date,
                // A's date.
                var balanceSheetOrdered = balanceSheets.OrderByDescending(bs => bs.ReportDate);
                foreach (var balanceSheet in balanceSheetOrdered)
                {
                    // The null-conditional chain skips null sheets and sheets without a symbol
                    // instead of throwing, and drops sheets that belong to other symbols.
                    if (balanceSheet?.Symbol?.UniqueName == uniqueSymbolName)
                    {
                        // A sheet passes when its enabled period key matches ignoring case; with
                        // IsAnnual true and IsQuarter false, only sheets whose Period equals
                        // AnnualKey are added.
                        if ((IsAnnual && balanceSheet.Period.Equals(SymbolPropertiesViewModel.AnnualKey, StringComparison.InvariantCultureIgnoreCase))
                            || (IsQuarter && balanceSheet.Period.Equals(SymbolPropertiesViewModel.QuarterKey, StringComparison.InvariantCultureIgnoreCase)))
                        {
                            Items.Add(new BalanceSheetViewModel(balanceSheet));
                        }
                    }
                }
            }
            // Must run after Items is filled, because both the column headers and the row cells
            // are read from Items.
            UpdateGrid90Properties();
            RaisePropertyChanged(nameof(Items));
            RaisePropertyChanged(nameof(HeaderUpperStr));
        }

        private void UpdateGrid90Properties()
        {
            // Cleared on every rebuild; with no items the list stays empty and UpdateRows sets
            // Rows to an empty array.
            ColumnDescriptions.Clear();

            if (Items.Count > 0)
            {
                // Blank header for column 0, which holds the localized field labels instead of
                // data.
                var cn = new ColumnDescription()
                {
                    Name = string.Empty
                };
                ColumnDescriptions.Add(cn);
                for (int j = 0; j < Items.Count; j++)
                {
                    var cd = new ColumnDescription()
                    {
                        Name = Items[j].ReportDateAsString
                    };
                    ColumnDescriptions.Add(cd);
                }
            }
            UpdateRows();
            // True tells listeners that the column set may have changed, as opposed to the
            // value-only refresh sent from IsNumberAbbreviation.
            BalanceSheets90Updated?.Invoke(true);
        }

        private void UpdateRows()
        {
            if (Items.Count > 0)
            {
                // A new jagged array is built on each call, sized rows by (Items.Count + 1); for
                // three sheets that is 27 rows of 4 strings each, cell 0 being the label.
                Rows = new string[Grid90PropertiesCount][];
                for (int i = 0; i < Grid90PropertiesCount; i++)
                {
                    Rows[i] = new string[Items.Count + 1];
                }

                // Labels are looked up again on every rebuild, so the grid picks up the localized
                // text current at that moment.
                Rows[0][0] = LocalizeDictionary.GetLocalizedString("Strings", "period");
                Rows[1][0] = LocalizeDictionary.GetLocalizedString("Strings", "currentCash");
                Rows[2][0] = LocalizeDictionary.GetLocalizedString("Strings", "shortTermInvestments");
                Rows[3][0] = LocalizeDictionary.GetLocalizedString("Strings", "receivables");
                Rows[4][0] = LocalizeDictionary.GetLocalizedString("Strings", "inventory");
                Rows[5][0] = LocalizeDictionary.GetLocalizedString("Strings", "otherCurrentAssets");
                Rows[6][0] = LocalizeDictionary.GetLocalizedString("Strings", "currentAssets");
                Rows[7][0] = LocalizeDictionary.GetLocalizedString("Strings", "longTermInvestments");
                Rows[8][0] = LocalizeDictionary.GetLocalizedString("Strings", "propertyPlantEquipment");
                Rows[9][0] = LocalizeDictionary.GetLocalizedString("Strings", "goodwill");
                Rows[10][0] = LocalizeDictionary.GetLocalizedString("Strings", "intangibleAssets");
                Rows[11][0] = LocalizeDictionary.GetLocalizedString("Strings", "otherAssets");
                Rows[12][0] = LocalizeDictionary.GetLocalizedString("Strings", "totalAssets");

                Rows[13][0] = LocalizeDictionary.GetLocalizedString("Strings", "accountsPayable");
                Rows[14][0] = LocalizeDictionary.GetLocalizedString("Strings", "currentLongTermDebt");
                Rows[15][0] = LocalizeDictionary.GetLocalizedString("Strings", "otherCurrentLiabilities");
                Rows[16][0] = LocalizeDictionary.GetLocalizedString("Strings", "totalCurrentLiabilities");
                Rows[17][0] = LocalizeDictionary.GetLocalizedString("Strings", "longTermDebt");
                Rows[18][0] = LocalizeDictionary.GetLocalizedString("Strings", "otherLiabilities");
                Rows[19][0] = LocalizeDictionary.GetLocalizedString("Strings", "minorityInterest");
                Rows[20][0] = LocalizeDictionary.GetLocalizedString("Strings", "totalLiabilities");

                Rows[21][0] = LocalizeDictionary.GetLocalizedString("Strings", "commonStock");
                Rows[22][0] = LocalizeDictionary.GetLocalizedString("Strings", "retainedEarnings");
                Rows[23][0] = LocalizeDictionary.GetLocalizedString("Strings", "treasuryStock");
                Rows[24][0] = LocalizeDictionary.GetLocalizedString("Strings", "capitalSurplus");
                Rows[25][0] = LocalizeDictionary.GetLocalizedString("Strings", "shareholderEquity");
                Rows[26][0] = LocalizeDictionary.GetLocalizedString("Strings", "netTangibleAssets");

                for (int j = 0; j < Items.Count; j++)
                {
                    // Items[j] goes to column j + 1, matching ColumnDescriptions[j + 1]; row 0
                    // shows the period and rows 1 to 26 the formatted field values in label order.
                    Rows[0][j + 1] = Items[j].Period;
                    Rows[1][j + 1] = Items[j].CurrentCashAsString;
                    Rows[2][j + 1] = Items[j].ShortTermInvestmentsAsString;
                    Rows[3][j + 1] = Items[j].ReceivablesAsString;
                    Rows[4][j + 1] = Items[j].InventoryAsString;
                    Rows[5][j + 1] = Items[j].OtherCurrentAssetsAsString;
                    Rows[6][j + 1] = Items[j].CurrentAssetsAsString;
                    Rows[7][j + 1] = Items[j].LongTermInvestmentsAsString;
                    Rows[8][j + 1] = Items[j].PropertyPlantEquipmentAsString;
                    Rows[9][j + 1] = Items[j].GoodwillAsString;
                    Rows[10][j + 1] = Items[j].IntangibleAssetsAsString;
                    Rows[11][j + 1] = Items[j].OtherAssetsAsString;
                    Rows[12][j + 1] = Items[j].TotalAssetsAsString;

                    Rows[13][j + 1] = Items[j].AccountsPayableAsString;
                    Rows[14][j + 1] = Items[j].CurrentLongTermDebtAsString;
                    Rows[15][j + 1] = Items[j].OtherCurrentLiabilitiesAsString;
                    Rows[16][j + 1] = Items[j].TotalCurrentLiabilitiesAsString;
                    Rows[17][j + 1] = Items[j].LongTermDebtAsString;
                    Rows[18][j + 1] = Items[j].OtherLiabilitiesAsString;
                    Rows[19][j + 1] = Items[j].MinorityInterestAsString;
                    Rows[20][j + 1] = Items[j].TotalLiabilitiesAsString;

                    Rows[21][j + 1] = Items[j].CommonStockAsString;
                    Rows[22][j + 1] = Items[j].RetainedEarningsAsString;
                    Rows[23][j + 1] = Items[j].TreasuryStockAsString;
                    Rows[24][j + 1] = Items[j].CapitalSurplusAsString;
                    Rows[25][j + 1] = Items[j].ShareholderEquityAsString;
                    Rows[26][j + 1] = Items[j].NetTangibleAssetsAsString;

                }
            }
            else
            {
                // An empty array rather than null, so consumers can enumerate Rows without a null
                // check when there are no items.
                Rows = Array.Empty<string[]>();
            }
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                // Returns early on an unchanged value so no redundant PropertyChanged is raised.
                if (_isLoading == value)
                    return;
                _isLoading = value;
                RaisePropertyChanged(nameof(IsLoading));
            }
        }

        public bool ShowUpperStr { get { return true; } }

        /// <summary>
        /// Item count as text, or empty when there are none; five sheets give "5" and zero gives
        /// "".
        /// </summary>
        public string HeaderUpperStr
        {
            get
            {
                int count = Items.Count();
                if (count > 0)
                    return count.ToString();
                else
                    return string.Empty;
            }
        }

        #region Balance Sheet 90

        public DevExpress.Mvvm.DelegateCommand CopySelection90ToClipboardCommand
        {
            get { return _copySelection90ToClipboardCommand; }
        }

        void OnCopySelection90ToClipboardCommand()
        {
            // Nothing is copied unless a callback is attached and returns a non-null, non-empty
            // list of rows.
            if (GetSelectedItems90CallBack != null)
            {
                var selectedItems = GetSelectedItems90CallBack.Invoke();
                if (selectedItems != null)
                {
                    if (selectedItems.Count > 0)
                    {
                        try
                        {
                            // Exceptions from setting the clipboard text are caught and ignored,
                            // so a failed copy raises no error to the caller.
                            Clipboard.SetText(ToClipboard90String(selectedItems));
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a header line of one empty cell followed by each item's report date, then one
        /// line per selected row with cells joined by tabs. For two items and the row
        /// ["Goodwill","1.2B","1.1B"] the result is "\tD1\tD2", a newline, then
        /// "Goodwill\t1.2B\t1.1B". The dates line up with the values only when the callback's
        /// arrays follow Items order.
        /// </summary>
        private string ToClipboard90String(IList<string[]> selectedItems)
        {
            StringBuilder sb = new StringBuilder();

            // The leading empty cell sits above the label column, so each date shifts right onto
            // its value column.
            sb.AppendFormat("{0}", string.Empty);
            for (int j = 0; j < Items.Count; j++)
            {
                sb.AppendFormat("\t{0}", Items[j].ReportDateAsString);
            }

            foreach (var si in selectedItems)
            {
                // Null rows are skipped entirely, without emitting a blank line.
                if (si == null)
                    continue;

                sb.AppendLine();
                for (int i = 0; i < si.Length; i++)
                {
                    if (i == 0)
                    {
                        sb.AppendFormat("{0}", si[i]);
                    }
                    else
                    {
                        sb.AppendFormat("\t{0}", si[i]);
                    }
                }
            }

            return sb.ToString();
        }
        #endregion

        public DevExpress.Mvvm.DelegateCommand CopySelectionToClipboardCommand
        {
            get { return _copySelectionToClipboardCommand; }
        }

        void OnCopySelectionToClipboardCommand()
        {
            try
            {
                // As with the grid copy, any exception from the clipboard is swallowed.
                Clipboard.SetText(ToClipboardString());
            }
            catch { }
        }

        /// <summary>
        /// Produces a non-transposed table: a header of 28 localized names (date, period and the 26
        /// balance-sheet fields), then one line per selected sheet in the same column order. Values
        /// come from the plain properties, not the *AsString text used in Rows. With no selection
        /// the result is an empty string.
        /// </summary>
        public string ToClipboardString()
        {
            StringBuilder sb = new StringBuilder();

            if (SelectedItems.Count > 0)
            {
                sb.AppendFormat("{0}", LocalizeDictionary.GetLocalizedString("Strings", "date"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "period"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "currentCash"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "shortTermInvestments"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "receivables"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "inventory"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "otherCurrentAssets"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "currentAssets"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "longTermInvestments"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "propertyPlantEquipment"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "goodwill"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "intangibleAssets"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "otherAssets"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "totalAssets"));

                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "accountsPayable"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "currentLongTermDebt"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "otherCurrentLiabilities"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "totalCurrentLiabilities"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "longTermDebt"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "otherLiabilities"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "minorityInterest"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "totalLiabilities"));

                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "commonStock"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "retainedEarnings"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "treasuryStock"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "capitalSurplus"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "shareholderEquity"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "netTangibleAssets"));
                // Each selected object is cast to BalanceSheetViewModel, so the selection is
                // expected to hold only that type.
                foreach (BalanceSheetViewModel item in SelectedItems)
                {
                    // The header is always written before this loop, so the check is true for
                    // every item and each sheet starts on its own line.
                    if (sb.Length != 0)
                        sb.AppendLine();
                    sb.AppendFormat("{0}", item.ReportDateAsString);
                    sb.AppendFormat("\t{0}", item.Period);
                    sb.AppendFormat("\t{0}", item.CurrentCash);
                    sb.AppendFormat("\t{0}", item.ShortTermInvestments);
                    sb.AppendFormat("\t{0}", item.Receivables);
                    sb.AppendFormat("\t{0}", item.Inventory);
                    sb.AppendFormat("\t{0}", item.OtherCurrentAssets);
                    sb.AppendFormat("\t{0}", item.CurrentAssets);
                    sb.AppendFormat("\t{0}", item.LongTermInvestments);
                    sb.AppendFormat("\t{0}", item.PropertyPlantEquipment);
                    sb.AppendFormat("\t{0}", item.Goodwill);
                    sb.AppendFormat("\t{0}", item.IntangibleAssets);
                    sb.AppendFormat("\t{0}", item.OtherAssets);
                    sb.AppendFormat("\t{0}", item.TotalAssets);

                    sb.AppendFormat("\t{0}", item.AccountsPayable);
                    sb.AppendFormat("\t{0}", item.CurrentLongTermDebt);
                    sb.AppendFormat("\t{0}", item.OtherCurrentLiabilities);
                    sb.AppendFormat("\t{0}", item.TotalCurrentLiabilities);
                    sb.AppendFormat("\t{0}", item.LongTermDebt);
                    sb.AppendFormat("\t{0}", item.OtherLiabilities);
                    sb.AppendFormat("\t{0}", item.MinorityInterest);
                    sb.AppendFormat("\t{0}", item.TotalLiabilities);

                    sb.AppendFormat("\t{0}", item.CommonStock);
                    sb.AppendFormat("\t{0}", item.RetainedEarnings);
                    sb.AppendFormat("\t{0}", item.TreasuryStock);
                    sb.AppendFormat("\t{0}", item.CapitalSurplus);
                    sb.AppendFormat("\t{0}", item.ShareholderEquity);
                    sb.AppendFormat("\t{0}", item.NetTangibleAssets);
                }

            }
            return sb.ToString();
        }
    }
    /// <summary>
    /// Header text for one column of the transposed grid; the label column uses an empty Name and
    /// each data column uses a report date string.
    /// </summary>
    public class ColumnDescription
    {
        public string Name { get; set; }
    }
}
