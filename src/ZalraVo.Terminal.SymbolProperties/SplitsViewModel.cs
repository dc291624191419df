/*
 * Shows the stock splits that affect one symbol. Update keeps only the splits whose Symbols list
 * contains the symbol name. HeaderUpperStr is computed on each read from Items, as the count of
 * splits starting at or after the current time in the configured trade time kind. Since it is not
 * stored, Clear and Update raise its change notification by hand. The copy command is enabled only
 * while rows are selected, and it writes the text straight to the system clipboard.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;
using DevExpress.Mvvm;
using static ZalraVo.Terminal.Common.TimeCommon;
using WPFLocalizeExtension.Engine;
using System;

namespace ZalraVo.Terminal.SymbolProperties
{
    public class SplitsViewModel : CollectionViewModelBase<SplitViewModel>
    {
        private bool _isLoading;
        private readonly DelegateCommand _copySelectionToClipboardCommand;
        public SplitsViewModel()
        {
            // The second argument is the command's can-execute check, which requires at least one
            // selected split.
            _copySelectionToClipboardCommand = new DelegateCommand(OnCopySelectionToClipboardCommand, () => SelectedItems.Count > 0);
        }

        public void Clear()
        {
            if (Items.Count > 0)
            {
                Items.Clear();
                // HeaderUpperStr is derived from Items, so it has to be re-announced whenever
                // Items changes. Clear raises it only if something was actually removed.
                RaisePropertyChanged(() => HeaderUpperStr);
            }
        }

        public void Update(List<Split> splits, string symbolName)
        {
            Items.Clear();
            // A null list or an empty symbol name leaves Items empty. Null entries, and entries
            // without a Symbols list, are skipped.
            if (splits != null && !string.IsNullOrEmpty(symbolName))
            {
                foreach (var s in splits)
                {
                    if (s?.Symbols != null && s.Symbols.Contains(symbolName))
                    {
                        Items.Add(new SplitViewModel(s, symbolName));
                    }
                }
            }

            // Raised on every Update, even when the resulting Items are unchanged.
            RaisePropertyChanged(() => HeaderUpperStr);
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                if (_isLoading == value)
                {
                    return;
                }
                _isLoading = value;
                RaisePropertyChanged(() => IsLoading);
            }
        }

        /// <summary>
        /// Always true.
        /// </summary>
        public bool ShowUpperStr
        {
            get
            {
                return true;
            }
        }

        public string HeaderUpperStr
        {
            get
            {
                // Each split's StartTime is compared with the current time in the configured trade
                // time kind. For example, three splits with two still ahead give "2", and none
                // ahead give an empty string rather than "0".
                var utcNow = Now(Config.Instance.Trading.TradeTimeKind);
                var splitsCount = Items.Count((s) => { return s.StartTime >= utcNow; });
                return splitsCount > 0 ? splitsCount.ToString() : string.Empty;
            }
        }

        public DelegateCommand CopySelectionToClipboardCommand
        {
            get { return _copySelectionToClipboardCommand; }
        }

        private void OnCopySelectionToClipboardCommand()
        {
            // Clipboard.SetText can throw. The empty catch swallows any such failure, so the copy
            // then silently does nothing.
            try
            {
                System.Windows.Clipboard.SetText(ToClipboardString());
            }
            catch
            {

            }
        }

        /// <summary>
        /// Starts with a header line of six localized column titles, then adds one row per selected
        /// split in the same column order. Since the header makes the builder non-empty, every row
        /// starts on a new line. Returns an empty string when nothing is selected.
        /// </summary>
        public string ToClipboardString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (SelectedItems.Count > 0)
            {
                sb.AppendFormat("{0}", LocalizeDictionary.GetLocalizedString("Strings", "date"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "fromFactor"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "toFactor"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "ratio"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "asset"));
                sb.AppendFormat("\t{0}", LocalizeDictionary.GetLocalizedString("Strings", "affectQuoteHistory"));
                foreach (SplitViewModel item in SelectedItems)
                {
                    if (sb.Length > 0)
                    {
                        sb.AppendLine();
                    }
                    sb.AppendFormat("{0}", item.StartTimeAsString);
                    sb.AppendFormat("\t{0}", item.FromFactorAsString);
                    sb.AppendFormat("\t{0}", item.ToFactorAsString);
                    sb.AppendFormat("\t{0}", item.RatioAsString);
                    sb.AppendFormat("\t{0}", item.Currencies);
                    sb.AppendFormat("\t{0}", item.AffectQuoteHistory);
                }
            }
            return sb.ToString();
        }
    }
}
