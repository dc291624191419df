/*
 * Manages the insider-transaction rows for one symbol. Update keeps only business objects whose
 * symbol's unique name equals the requested name, wraps each in a row view model and announces
 * Items and the count header. A copy command, enabled only while rows are selected, passes
 * ToClipboardString's result to the system clipboard.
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
    public class InsiderTransactionsViewModel : CollectionViewModelBase<InsiderTransactionViewModel>
    {
        private bool _isLoading;
        private readonly DelegateCommand _copySelectionToClipboardCommand;

        public InsiderTransactionsViewModel() : base()
        {
            // The lambda consults SelectedItems when evaluated, tying the command's enabled state
            // to the current selection.
            _copySelectionToClipboardCommand = new DelegateCommand(OnCopySelectionToClipboardCommand, () =>
            {
                return SelectedItems.Count > 0;
            });
        }

        public void Clear()
        {
            // The count check avoids raising notifications when there was nothing to remove.
            if (Items.Count > 0)
            {
                Items.Clear();
                RaisePropertyChanged(nameof(Items));
                RaisePropertyChanged(nameof(HeaderUpperStr));
            }
        }

        public void Update(List<ZalraVo.Terminal.Common.BusinessObjects.InsiderTransaction> insiderTransactions, string uniqueSymbolName)
        {
            // Clearing before filtering ensures a null list or empty symbol name leaves an empty
            // collection rather than the previous symbol's rows.
            Items.Clear();

            if ((insiderTransactions != null) && !string.IsNullOrEmpty(uniqueSymbolName))
            {
                foreach (var insiderTransaction in insiderTransactions)
                {
                    // A null entry or missing Symbol produces null, which never matches the
                    // non-empty name, so those entries are skipped.
                    if ((insiderTransaction?.Symbol?.UniqueName == uniqueSymbolName))
                    {
                        Items.Add(new InsiderTransactionViewModel(insiderTransaction));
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
                // Repeated assignments of the same value do not trigger a notification.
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
                // An empty collection shows an empty header instead of "0".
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

            return builder.ToString();
        }       
    }
}
