/*
 * Holds the upcoming earnings rows for a single symbol and exposes a count for a header. Update
 * rebuilds the rows from a shared list, keeping only entries whose symbol unique name matches.
 * Clear empties them. HeaderUpperStr is computed on each read, so both methods raise its change
 * notification after touching Items. A copy command turns the selected rows into tab-separated
 * text on the clipboard.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.SymbolProperties
{
    public class UpcomingEarningsViewModel : CollectionViewModelBase<UpcomingEarningViewModel>
    {
        private bool _isLoading;
        private readonly DelegateCommand _copySelectionToClipboardCommand;

        public UpcomingEarningsViewModel()
        {
            // The command can run only while at least one row is selected, which matches
            // ToClipboardString returning an empty string when nothing is selected.
            _copySelectionToClipboardCommand = new DelegateCommand(OnCopySelectionToClipboardCommand, () => SelectedItems.Count > 0);
        }

        public void Clear()
        {
            // Notifications are raised only when rows were actually removed, so clearing an empty
            // list causes no redraw.
            if (Items.Count > 0)
            {
                Items.Clear();
                RaisePropertyChanged(nameof(Items));
                RaisePropertyChanged(nameof(HeaderUpperStr));
            }
        }

        public void Update(List<UpcomingEarning> upcomingEarnings, string uniqueSymbolName)
        {
            // The list is cleared even when the input is null or the name is empty. A call with
            // null therefore leaves no rows but still raises both notifications.
            Items.Clear();

            if (upcomingEarnings != null && !string.IsNullOrEmpty(uniqueSymbolName))
            {
                foreach (var earning in upcomingEarnings)
                {
                    // Null entries and entries without a symbol are skipped, because the
                    // null-conditional yields null and never equals a non-empty name.
                    if (earning?.Symbol?.UniqueName == uniqueSymbolName)
                    {
                        Items.Add(new UpcomingEarningViewModel(earning));
                    }
                }
            }

            RaisePropertyChanged(nameof(Items));
            RaisePropertyChanged(nameof(HeaderUpperStr));
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                if (_isLoading == value)
                    return;

                _isLoading = value;
                RaisePropertyChanged(nameof(IsLoading));
            }
        }

        public bool ShowUpperStr
        {
            get { return true; }
        }

        public string HeaderUpperStr
        {
            get
            {
                // Only rows whose ReportDate is at or after the current time are counted. With
                // three rows, two of them in the future, the header reads "2". With none in the
                // future it is an empty string rather than "0".
                var time = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind);
                int upcomingNews = Items.Count(d => d.ReportDate >= time);
                return upcomingNews > 0 ? upcomingNews.ToString() : string.Empty;
            }
        }

        public DelegateCommand CopySelectionToClipboardCommand
        {
            get { return _copySelectionToClipboardCommand; }
        }

        private void OnCopySelectionToClipboardCommand()
        {
            try
            {
                // Any failure to set the clipboard is caught and ignored, so the command never
                // throws to the UI.
                System.Windows.Clipboard.SetText(ToClipboardString());
            }
            catch { }
        }

        public string ToClipboardString()
        {
            var sb = new StringBuilder();

            if (SelectedItems.Count > 0)
            {
                sb.AppendFormat("{0}", LocalizeDictionary.GetLocalizedString("Strings", "date"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "name"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "region"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "currency"));

                foreach (var item in SelectedItems)
                {
                    // The header row is always written first, so this check is always true here,
                    // and each data row starts on its own line below it.
                    if (sb.Length != 0)
                        sb.AppendLine();

                    // Columns are tab-separated in the same order as the header: date, name,
                    // region, currency.
                    sb.AppendFormat("{0}", item.ReportDateAsString);
                    sb.AppendFormat("\t{0}", item.SymbolFdsName);
                    sb.AppendFormat("\t{0}", item.SymbolFdsRegion);
                    sb.AppendFormat("\t{0}", item.SymbolFdsCurrency);
                }
            }

            return sb.ToString();
        }
    }
}
