/*
 * Presents the insider-summary rows for one symbol and supports copying the selected ones as
 * tab-separated text. Update replaces Items with wrappers around the business objects whose symbol
 * matches the given unique name, and both Update and Clear notify Items and HeaderUpperStr so the
 * count header refreshes. The copy command depends on SelectedItems being non-empty and writes the
 * result of ToClipboardString to the system clipboard.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.SymbolProperties
{
    public class InsiderSummariesViewModel : CollectionViewModelBase<InsiderSummaryViewModel>
    {
        private bool _isLoading;
        private readonly DelegateCommand _copySelectionToClipboardCommand;

        public InsiderSummariesViewModel() : base()
        {
            // Evaluated on demand, so the command is disabled whenever the current selection is
            // empty.
            _copySelectionToClipboardCommand = new DelegateCommand(OnCopySelectionToClipboardCommand, () =>
            {
                return SelectedItems.Count > 0;
            });
        }

        public void Clear()
        {
            if (Items.Count > 0)
            {
                Items.Clear();
                RaisePropertyChanged(nameof(Items));
                RaisePropertyChanged(nameof(HeaderUpperStr));
            }
        }

        public void Update(List<ZalraVo.Terminal.Common.BusinessObjects.InsiderSummary> insiderSummaries, string uniqueSymbolName)
        {
            // Items is rebuilt from scratch on every call; nothing from the earlier symbol is
            // kept.
            Items.Clear();

            if ((insiderSummaries != null) && !string.IsNullOrEmpty(uniqueSymbolName))
            {
                foreach (var insiderSummary in insiderSummaries)
                {
                    // Entries that are null or lack a Symbol compare as null against the non-empty
                    // name and are dropped instead of throwing.
                    if ((insiderSummary?.Symbol?.UniqueName == uniqueSymbolName))
                    {
                        Items.Add(new InsiderSummaryViewModel(insiderSummary));
                    }
                }
            }

            // Both notifications fire even when no rows matched, so a view bound to an already
            // empty list still refreshes.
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

        public bool ShowUpperStr { get { return true; } }

        public string HeaderUpperStr
        {
            get
            {
                // The count is recomputed on each read, so the header is current only when a
                // change notification for it has been raised.
                var count = Items.Count();
                if (count > 0)
                    return count.ToString();

                return string.Empty;
            }
        }

        public DelegateCommand CopySelectionToClipboardCommand
        {
            get
            {
                return _copySelectionToClipboardCommand;
            }
        }

        private void OnCopySelectionToClipboardCommand()
        {
            try
            {
                var clipboardString = ToClipboardString();
                System.Windows.Clipboard.SetText(clipboardString);
            }
            catch { /*suppress and ignore any errors*/ }
        }

        public string ToClipboardString()
        {
            var builder = new StringBuilder();

            // Five localized titles form the header line, matched one for one by the five item
            // fields appended below; an empty selection yields an empty string.
            if (SelectedItems.Count > 0)
            {
                builder.AppendFormat("{0}", WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "fullName", null));
                builder.AppendFormat("\t{0}", WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "reportedTitle", null));
                builder.AppendFormat("\t{0}", WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "netTransacted", null));
                builder.AppendFormat("\t{0}", WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "totalBought", null));
                builder.AppendFormat("\t{0}", WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "totalSold", null));

                foreach (var item in SelectedItems)
                {
                    // The header guarantees a non-empty builder, so each item row starts on a new
                    // line and no trailing newline is left.
                    if (builder.Length != 0) builder.AppendLine();

                    builder.AppendFormat("{0}", item.FullName);
                    builder.AppendFormat("\t{0}", item.ReportedTitle);
                    builder.AppendFormat("\t{0}", item.NetTransacted);
                    builder.AppendFormat("\t{0}", item.TotalBought);
                    builder.AppendFormat("\t{0}", item.TotalSold);
                }
            }

            return builder.ToString();
        }       
    }
}
