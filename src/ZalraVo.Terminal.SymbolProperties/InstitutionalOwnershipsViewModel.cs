/*
 * Holds institutional-ownership rows for a single symbol and copies the selected rows to the
 * clipboard as tab-separated text. Update refills Items with wrappers around the business objects
 * whose symbol matches the given unique name, then announces Items and the count header derived
 * from it. The copy command is enabled only while rows are selected, and ToClipboardString builds
 * a five-column table from the selection.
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
    public class InstitutionalOwnershipsViewModel : CollectionViewModelBase<InstitutionalOwnershipViewModel>
    {
        private bool _isLoading;
        private readonly DelegateCommand _copySelectionToClipboardCommand;

        public InstitutionalOwnershipsViewModel() : base()
        {
            // Reading SelectedItems at evaluation time keeps the enabled state in line with the
            // current selection.
            _copySelectionToClipboardCommand = new DelegateCommand(OnCopySelectionToClipboardCommand, () =>
            {
                return SelectedItems.Count > 0;
            });
        }

        public void Clear()
        {
            // Only a non-empty list is cleared and announced; an empty one is left alone with no
            // notifications.
            if (Items.Count > 0)
            {
                Items.Clear();
                RaisePropertyChanged(nameof(Items));
                RaisePropertyChanged(nameof(HeaderUpperStr));
            }
        }

        public void Update(List<ZalraVo.Terminal.Common.BusinessObjects.InstitutionalOwnership> institutionalOwnerships, string uniqueSymbolName)
        {
            // The previous contents are dropped first, so after a null list or empty name the grid
            // is empty instead of showing the old symbol.
            Items.Clear();

            if ((institutionalOwnerships != null) && !string.IsNullOrEmpty(uniqueSymbolName))
            {
                foreach (var institutionalOwnership in institutionalOwnerships)
                {
                    // For entries on symbols A, B, A and name A, two rows are added and the header
                    // then reads "2"; null entries or missing symbols never match.
                    if ((institutionalOwnership?.Symbol?.UniqueName == uniqueSymbolName))
                    {
                        Items.Add(new InstitutionalOwnershipViewModel(institutionalOwnership));
                    }
                }
            }

            RaisePropertyChanged(nameof(Items));
            // The header is derived from Items, so it is announced here as well as in Clear to
            // keep the count in step with the rows.
            RaisePropertyChanged(nameof(HeaderUpperStr));
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                // Returning early on an unchanged value avoids a pointless property-changed event.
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
                // Returns the row count as text, or an empty string when there are no rows.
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
            // Empty selection gives an empty string; otherwise one header line of five localized
            // titles, then one line per selected item with five fields in the same order.
            var builder = new StringBuilder();

            if (SelectedItems.Count > 0)
            {
                builder.AppendFormat("{0}", WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "date", null));
                builder.AppendFormat("\t{0}", WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "adjHolding", null));
                builder.AppendFormat("\t{0}", WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "adjMv", null));
                builder.AppendFormat("\t{0}", WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "entityProperName", null));
                builder.AppendFormat("\t{0}", WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "reportedHolding", null));

                foreach (var item in SelectedItems)
                {
                    // After the header the builder is never empty, so a line break separates every
                    // row and the text has no trailing newline.
                    if (builder.Length != 0) builder.AppendLine();

                    builder.AppendFormat("{0}", item.ReportDateAsString);
                    builder.AppendFormat("\t{0}", item.AdjHolding);
                    builder.AppendFormat("\t{0}", item.AdjMv);
                    builder.AppendFormat("\t{0}", item.EntityProperName);
                    builder.AppendFormat("\t{0}", item.ReportedHolding);
                }
            }

            return builder.ToString();
        }           
    }
}
