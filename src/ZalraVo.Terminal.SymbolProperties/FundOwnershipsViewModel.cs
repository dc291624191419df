/*
 * Holds the fund-ownership rows shown for one symbol and lets the user copy selected rows as
 * tab-separated text. Update rebuilds Items from business objects whose symbol's unique name
 * matches the requested one, then announces both Items and the row-count header derived from it.
 * The copy command is enabled only while SelectedItems is non-empty, and on execution it puts the
 * output of ToClipboardString on the system clipboard. IsLoading is a notifying flag that outside
 * code sets.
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
    public class FundOwnershipsViewModel : CollectionViewModelBase<FundOwnershipViewModel>
    {
        private bool _isLoading;
        private readonly DelegateCommand _copySelectionToClipboardCommand;

        public FundOwnershipsViewModel() : base()
        {
            // The can-execute lambda reads SelectedItems when it is evaluated, so the enabled
            // state follows the current selection rather than the selection at construction.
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

        public void Update(List<ZalraVo.Terminal.Common.BusinessObjects.FundOwnership> fundOwnerships, string uniqueSymbolName)
        {
            // Clearing first means rows from a previously shown symbol never mix with the new
            // ones, even when the new list is null.
            Items.Clear();

            if ((fundOwnerships != null) && !string.IsNullOrEmpty(uniqueSymbolName))
            {
                foreach (var fundOwnership in fundOwnerships)
                {
                    // The null-conditional chain yields null for a null entry or a missing Symbol,
                    // and null never equals the non-empty name, so such entries are skipped. For
                    // entries on symbols A, B, A and name A, two rows are added.
                    if ((fundOwnership?.Symbol?.UniqueName == uniqueSymbolName))
                    {
                        Items.Add(new FundOwnershipViewModel(fundOwnership));
                    }
                }
            }

            RaisePropertyChanged(nameof(Items));
            // HeaderUpperStr has no backing field and is computed from Items, so it must be
            // announced with Items or the header count stays stale.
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
            // The header line's seven localized titles must stay in the same order as the seven
            // fields appended per item below, or columns pasted elsewhere will not line up.
            var builder = new StringBuilder();

            if (SelectedItems.Count > 0)
            {
                builder.AppendFormat("{0}", WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "date", null));
                builder.AppendFormat("\t{0}", WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "adjHolding", null));
                builder.AppendFormat("\t{0}", WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "adjMv", null));
                builder.AppendFormat("\t{0}", WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "entityProperName", null));
                builder.AppendFormat("\t{0}", WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "reportedHolding", null));
                builder.AppendFormat("\t{0}", WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "reportedMv", null));
                builder.AppendFormat("\t{0}", WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "reportDate", null));

                foreach (var item in SelectedItems)
                {
                    // After the header the builder is never empty, so each item line is preceded
                    // by a line break and the text ends without a trailing newline; two selected
                    // items give three lines.
                    if (builder.Length != 0) builder.AppendLine();

                    builder.AppendFormat("{0}", item.DateAsString);
                    builder.AppendFormat("\t{0}", item.AdjHolding);
                    builder.AppendFormat("\t{0}", item.AdjMv);
                    builder.AppendFormat("\t{0}", item.EntityProperName);
                    builder.AppendFormat("\t{0}", item.ReportedHolding);
                    builder.AppendFormat("\t{0}", item.ReportedMv);
                    builder.AppendFormat("\t{0}", item.ReportDateAsString);
                }
            }

            return builder.ToString();
        }
    }
}
