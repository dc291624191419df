/*
 * Keeps the insider-roster rows for a single symbol and offers a command that copies the selected
 * rows to the clipboard. Update filters incoming business objects by the symbol's unique name and
 * wraps each match in a row view model; Clear and Update both announce Items and the count-based
 * header afterwards. ToClipboardString builds a three-column tab-separated table from the
 * selection.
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
    public class InsiderRostersViewModel : CollectionViewModelBase<InsiderRosterViewModel>
    {
        private bool _isLoading;
        private readonly DelegateCommand _copySelectionToClipboardCommand;

        public InsiderRostersViewModel() : base()
        {
            _copySelectionToClipboardCommand = new DelegateCommand(OnCopySelectionToClipboardCommand, () =>
            {
                return SelectedItems.Count > 0;
            });
        }

        public void Clear()
        {
            // Notifications are raised only when something was removed, so clearing an already
            // empty list does not refresh bindings.
            if (Items.Count > 0)
            {
                Items.Clear();
                RaisePropertyChanged(nameof(Items));
                RaisePropertyChanged(nameof(HeaderUpperStr));
            }
        }

        public void Update(List<ZalraVo.Terminal.Common.BusinessObjects.InsiderRoster> insiderRosters, string uniqueSymbolName)
        {
            Items.Clear();

            // A null list or a null or empty symbol name leaves the collection empty, yet the
            // notifications below still fire.
            if ((insiderRosters != null) && !string.IsNullOrEmpty(uniqueSymbolName))
            {
                foreach (var insiderRoster in insiderRosters)
                {
                    if ((insiderRoster?.Symbol?.UniqueName == uniqueSymbolName))
                    {
                        Items.Add(new InsiderRosterViewModel(insiderRoster));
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
                // Assigning the value already held returns early so no redundant change
                // notification is sent.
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
                // Zero rows yields an empty string rather than "0", so the header shows nothing
                // for an empty grid; three rows give "3".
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

            // With nothing selected the method returns an empty string; otherwise one header line
            // is followed by one line per selected item.
            if (SelectedItems.Count > 0)
            {
                builder.AppendFormat("{0}", WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "date", null));
                builder.AppendFormat("\t{0}", WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "entityName", null));
                builder.AppendFormat("\t{0}", WPFLocalizeExtension.Engine.LocalizeDictionary.GetLocalizedString("Strings", "position", null));

                foreach (var item in SelectedItems)
                {
                    // Because the header is already present, this always inserts a line break
                    // before each item row and leaves none at the end.
                    if (builder.Length != 0) builder.AppendLine();

                    builder.AppendFormat("{0}", item.ReportDateAsString);
                    builder.AppendFormat("\t{0}", item.EntityName);
                    builder.AppendFormat("\t{0}", item.Position);
                }
            }

            return builder.ToString();
        }      
    }
}
