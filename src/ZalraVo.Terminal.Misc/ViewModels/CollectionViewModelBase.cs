using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Infragistics.Collections;

namespace ZalraVo.Terminal.Misc.ViewModels
{
    /// <summary>
    /// A view model over a list of rows with the grid's selection. SelectedItem and SelectedItems
    /// are kept in step: a SelectedItem outside SelectedItems replaces them, null clears them, and
    /// when SelectedItems change without SelectedItem, it moves to the last selected row (null if
    /// none). Derived classes lock _itemsLock around any change of Items.
    /// </summary>
    public class CollectionViewModelBase<T> : ViewModelBase
    {
        protected readonly object _itemsLock = new object();

        private ObservableCollectionExtended<T> _items = new ObservableCollectionExtended<T>();
        private readonly ObservableCollection<T> _selectedItems = new ObservableCollection<T>();
        private T _selectedItem;
        private T _currentItem;
        private bool _isSyncingSelection;

        public event EventHandler SelectedItemChanged;

        public CollectionViewModelBase()
        {
            _selectedItems.CollectionChanged += OnSelectedItemsCollectionChanged;
        }

        /// <summary>
        /// A new list drops the selection, since its rows are not those of the old one.
        /// </summary>
        public virtual ObservableCollectionExtended<T> Items
        {
            get { return _items; }
            set
            {
                if (_items == value)
                    return;

                lock (_itemsLock)
                    _items = value;

                _selectedItems.Clear();
                RaisePropertyChanged(nameof(Items));
            }
        }

        public ObservableCollection<T> SelectedItems => _selectedItems;

        public T SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (Equals(_selectedItem, value))
                    return;

                _selectedItem = value;

                _isSyncingSelection = true;
                try
                {
                    if (value == null)
                    {
                        _selectedItems.Clear();
                    }
                    else if (!_selectedItems.Contains(value))
                    {
                        _selectedItems.Clear();
                        _selectedItems.Add(value);
                    }
                }
                finally
                {
                    _isSyncingSelection = false;
                }

                OnSelectedItemChanged();
            }
        }

        /// <summary>
        /// The row that has the focus (the one a double click acts on); it may differ from the
        /// selection.
        /// </summary>
        public T CurrentItem
        {
            get { return _currentItem; }
            set
            {
                if (Equals(_currentItem, value))
                    return;

                _currentItem = value;
                RaisePropertyChanged(nameof(CurrentItem));
            }
        }

        /// <summary>
        /// Called after every change of the selection, whichever side it came from.
        /// </summary>
        protected virtual void SelectionChanged()
        {
        }

        private void OnSelectedItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_isSyncingSelection)
                return;

            if (_selectedItem == null || !_selectedItems.Contains(_selectedItem))
            {
                var selectedItem = _selectedItems.LastOrDefault();
                if (!Equals(_selectedItem, selectedItem))
                {
                    _selectedItem = selectedItem;
                    OnSelectedItemChanged();
                    return;
                }
            }

            SelectionChanged();
        }

        private void OnSelectedItemChanged()
        {
            RaisePropertyChanged(nameof(SelectedItem));
            SelectedItemChanged?.Invoke(this, EventArgs.Empty);
            SelectionChanged();
        }
    }
}
