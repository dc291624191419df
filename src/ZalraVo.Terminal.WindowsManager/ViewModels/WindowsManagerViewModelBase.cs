using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.WindowsManager.ViewModels
{
    /// <summary>
    /// A list of windows in which the user activates or marks windows to close. Closing is only
    /// applied on SaveLayoutCommand; CloseSignalCommand discards the marks and lists the windows
    /// again.
    /// </summary>
    public abstract class WindowsManagerViewModelBase<T> : CollectionViewModelBase<T>
    {
        private readonly List<T> _itemsToClose = new List<T>();

        public event EventHandler BeforeActivateSelectedEvent;
        public event EventHandler AfterActivateSelectedEvent;

        protected WindowsManagerViewModelBase()
        {
            ActivateSelectedCommand = new DelegateCommand(ActivateSelected);
            CloseSelectedCommand = new DelegateCommand(CloseSelected);
            CloseSignalCommand = new DelegateCommand(OnCloseSignal);
            SaveLayoutCommand = new DelegateCommand(OnSaveLayout);
        }

        public DelegateCommand ActivateSelectedCommand { get; }
        public DelegateCommand CloseSelectedCommand { get; }
        public DelegateCommand CloseSignalCommand { get; }
        public DelegateCommand SaveLayoutCommand { get; }

        /// <summary>
        /// Makes the given rows the selection; null clears it.
        /// </summary>
        public void Select(IList items)
        {
            // The old selection is always cleared, even for null; rows not of type T are skipped.
            SelectedItems.Clear();

            if (items == null)
                return;

            foreach (var item in items.OfType<T>())
                SelectedItems.Add(item);
        }

        /// <summary>
        /// The close marks and the selection are dropped, and the rows are rebuilt from the windows
        /// as they are now.
        /// </summary>
        protected void Refresh()
        {
            _itemsToClose.Clear();
            SelectedItem = default;

            Items.Clear();
            foreach (var item in GetWindows())
                Items.Add(item);
        }

        protected abstract IEnumerable<T> GetWindows();
        protected abstract void Activate(T item);
        protected abstract void Close(T item);

        private void ActivateSelected()
        {
            // A copy, so the loop is not affected if activating changes the selection. The before
            // and after events fire only when something is selected.
            var selected = SelectedItems.ToList();
            if (selected.Count == 0)
                return;

            BeforeActivateSelectedEvent?.Invoke(this, EventArgs.Empty);
            foreach (var item in selected)
                Activate(item);
            AfterActivateSelectedEvent?.Invoke(this, EventArgs.Empty);
        }

        private void CloseSelected()
        {
            // A copy, because removing rows can change the selection while the loop runs.
            foreach (var item in SelectedItems.ToList())
            {
                // The window is only marked and hidden from the list; it stays open until
                // SaveLayoutCommand.
                _itemsToClose.Add(item);
                Items.Remove(item);
            }
        }

        private void OnCloseSignal()
        {
            // Refreshing brings the marked rows back, because the windows were never closed.
            if (_itemsToClose.Count > 0)
                Refresh();
        }

        private void OnSaveLayout()
        {
            // Only the marked items are closed; the refresh then lists whatever is still open.
            foreach (var item in _itemsToClose)
                Close(item);

            Refresh();
        }
    }
}
