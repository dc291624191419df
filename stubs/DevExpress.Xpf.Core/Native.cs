// Stand-in for DevExpress WPF, which no registry serves: a binding list over any list that reports the list's and its items' changes, and a weak event manager for ListChanged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;

namespace DevExpress.Xpf.Core.Native
{
    [Flags]
    public enum ItemPropertyNotificationMode
    {
        None = 0,
        FullNotification = 1,
        ByPropertyName = 2
    }

    /// <summary>
    /// A copy of the source list that follows it: a change of the source list reloads the copy
    /// (ListChanged Reset); with item notification, a change of an item's property raises
    /// ListChanged ItemChanged for that item.
    /// </summary>
    public class BindingListAdapter : BindingList<object>
    {
        private readonly IList source;
        private readonly bool notifyItems;

        private BindingListAdapter(IList source, ItemPropertyNotificationMode mode)
            : base(new List<object>())
        {
            this.source = source;
            notifyItems = mode != ItemPropertyNotificationMode.None;
            if (source is INotifyCollectionChanged changing)
                changing.CollectionChanged += (s, e) => Reload();
            Reload();
        }

        public static IBindingList CreateFromList(IList list, ItemPropertyNotificationMode mode, bool readOnly)
        {
            return list == null ? null : new BindingListAdapter(list, mode);
        }

        private void Reload()
        {
            RaiseListChangedEvents = false;
            foreach (var item in Items)
                if (item is INotifyPropertyChanged old)
                    old.PropertyChanged -= OnItemPropertyChanged;
            ClearItems();
            foreach (var item in source)
            {
                Add(item);
                if (notifyItems && item is INotifyPropertyChanged changing)
                    changing.PropertyChanged += OnItemPropertyChanged;
            }
            RaiseListChangedEvents = true;
            ResetBindings();
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var index = IndexOf(sender);
            if (index >= 0)
                ResetItem(index);
        }
    }

    public class ListChangedEventManager : WeakEventManager
    {
        private static ListChangedEventManager CurrentManager
        {
            get
            {
                var manager = (ListChangedEventManager)GetCurrentManager(typeof(ListChangedEventManager));
                if (manager == null)
                {
                    manager = new ListChangedEventManager();
                    SetCurrentManager(typeof(ListChangedEventManager), manager);
                }
                return manager;
            }
        }

        public static void AddListener(IBindingList source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(source, listener);
        }

        public static void RemoveListener(IBindingList source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(source, listener);
        }

        protected override void StartListening(object source)
        {
            ((IBindingList)source).ListChanged += OnListChanged;
        }

        protected override void StopListening(object source)
        {
            ((IBindingList)source).ListChanged -= OnListChanged;
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            DeliverEvent(sender, e);
        }
    }
}
