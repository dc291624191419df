// Stand-in for Infragistics WPF, which no registry serves: an ObservableCollection whose range operations and BeginUpdate/EndUpdate blocks raise one Reset when they end.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Infragistics.Collections
{
    public class ObservableCollectionExtended<T> : ObservableCollection<T>
    {
        private int _updateCount;
        private bool _changedWhileUpdating;

        public ObservableCollectionExtended()
        {
        }

        public ObservableCollectionExtended(IEnumerable<T> collection)
            : base(collection)
        {
        }

        public ObservableCollectionExtended(List<T> list)
            : base(list)
        {
        }

        public bool IsUpdating => _updateCount > 0;

        // Changes made between BeginUpdate and the matching EndUpdate are reported once, as a
        // Reset, when the outermost block ends.
        public void BeginUpdate()
        {
            _updateCount++;
        }

        public void EndUpdate()
        {
            if (_updateCount == 0)
                throw new InvalidOperationException("EndUpdate without BeginUpdate.");
            if (--_updateCount > 0 || !_changedWhileUpdating)
                return;
            _changedWhileUpdating = false;
            base.OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            base.OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void AddRange(IEnumerable<T> items)
        {
            InsertRange(Count, items);
        }

        public void InsertRange(int index, IEnumerable<T> items)
        {
            if (items == null)
                throw new ArgumentNullException(nameof(items));
            if (index < 0 || index > Count)
                throw new ArgumentOutOfRangeException(nameof(index));
            var list = items.ToList();
            BeginUpdate();
            try
            {
                foreach (var item in list)
                    InsertItem(index++, item);
            }
            finally
            {
                EndUpdate();
            }
        }

        public void RemoveRange(int index, int count)
        {
            if (index < 0 || count < 0 || index + count > Count)
                throw new ArgumentOutOfRangeException(nameof(index));
            BeginUpdate();
            try
            {
                for (int i = 0; i < count; i++)
                    RemoveItem(index);
            }
            finally
            {
                EndUpdate();
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_updateCount > 0)
                _changedWhileUpdating = true;
            else
                base.OnCollectionChanged(e);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (_updateCount > 0)
                _changedWhileUpdating = true;
            else
                base.OnPropertyChanged(e);
        }
    }
}
