/*
 * Named-object store that can nest. Values live in a sorted list guarded by a reader/writer lock,
 * and any value that is itself a storage gets this storage as its parent and has its update event
 * forwarded here. Reads take the reader lock and return copies; writes take the writer lock, and
 * update events are raised after the lock is released. Static helpers walk parent links upward to
 * build a name path, or walk a slash-separated path downward to reach a nested storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ZalraVo.Terminal.Common.Extensions;

namespace ZalraVo.Terminal.Common.Storages
{
    public class TypeDataStorage : ITypeDataStorage
    {
        /// <summary>
        /// Keys stay ordered by the default string comparer, so Items and Values come out sorted by
        /// name.
        /// </summary>
        private readonly SortedList<string, object> _objects = new SortedList<string, object>();
        private readonly ReaderWriterLockSlim _locker = new ReaderWriterLockSlim();
        public event DataStorageUpdatedHandler DataStorageUpdatedEvent;

        #region ITypeDataStorage implementation

        protected string _storageName = "";
        protected string _storageDesc = "";
        protected string _storagePicName = "";
        protected string _storageItemPicName = "";

        protected bool _isShow = false;

        public virtual ITypeDataStorage ParentStorage { get; set; } = null;

        public virtual string StorageName { get { return _storageName; } set { _storageName = value; } }

        public virtual string StorageDescription { get { return _storageDesc; } set { _storageDesc = value; } }

        public virtual string StoragePictureName { get { return _storagePicName; } set { _storagePicName = value; } }

        public virtual string StorageItemsPictureName { get { return _storageItemPicName; } set { _storageItemPicName = value; } }


        public virtual bool IsShow { get { return _isShow; } set { _isShow = value; } }

        public bool IsExpandedByDefault { get; set; }

        /// <summary>
        /// Empty arrays by default; some subclasses return null, so callers must handle both.
        /// </summary>
        public virtual IEnumerable<FunctionMenuItem> ParentFunctions { get { return new FunctionMenuItem[0]; } }

        public virtual IEnumerable<FunctionMenuItem> ItemsFunctions { get { return new FunctionMenuItem[0]; } }

        public virtual int ItemsCount { get { using (_locker.ReaderLock()) { return _objects.Keys.Count; } } }

        /// <summary>
        /// Returns a copy taken under the lock, so later writes do not affect its enumeration.
        /// </summary>
        public virtual IEnumerable<string> Items { get { using (_locker.ReaderLock()) { return _objects.Keys.ToList(); } } }

        /// <summary>
        /// The null check comes first because SortedList.ContainsKey throws on a null key.
        /// </summary>
        public virtual bool IsItemExist(string itemName) { using (_locker.ReaderLock()) { return itemName != null && (_objects.ContainsKey(itemName)); } }

        /// <summary>
        /// Raises the update event only when a key was actually removed, and only after the writer
        /// lock is released.
        /// </summary>
        public virtual bool Remove(string objectName)
        {
            bool isRemoved;
            using (_locker.WriterLock())
            {
                isRemoved = _objects.Remove(objectName);
            }

            if (isRemoved)
            {
                DataStorageUpdatedEvent?.Invoke(this, new DataStorageUpdatedEventArgs());
                return true;
            }

            return false;
        }

        public virtual void Clear()
        {
            using (_locker.WriterLock())
            {
                _objects.Clear();
            }
            InvokeOnDataStorageUpdatedEvent(this, new DataStorageUpdatedEventArgs());
        }

        /// <summary>
        /// A null name returns false and raises no event, and an existing name is overwritten. A
        /// stored child storage gets this storage as ParentStorage and has its update event
        /// forwarded here, so a change deep in the tree reaches the root with the original storage
        /// as sender.
        /// </summary>
        public virtual bool Put(string objectName, object storeObject, bool needToExpand = false)
        {
            using (_locker.WriterLock())
            {
                if (objectName == null)
                    return false;

                _objects[objectName] = storeObject;

                if (storeObject is ITypeDataStorage)
                {
                    (storeObject as ITypeDataStorage).DataStorageUpdatedEvent += InvokeOnDataStorageUpdatedEvent;
                    (storeObject as ITypeDataStorage).ParentStorage = this;
                }
            }

            // Raised outside the lock: ReaderWriterLockSlim by default disallows recursion, so a
            // handler that read this storage while the writer lock was still held would throw.
            InvokeOnDataStorageUpdatedEvent(this, new DataStorageUpdatedEventArgs(needToExpand));
            return true;
        }

        /// <summary>
        /// Replaces the whole content in one write. Everything is cleared, pairs with a null name
        /// are skipped, a later duplicate overwrites an earlier one, and one event follows; e.g.
        /// [("A",1),(null,2),("A",3)] leaves only A=3.
        /// </summary>
        public void UpdateAll(IEnumerable<Tuple<string, object>> objectsToStore, bool needToExpand = false)
        {
            using (_locker.WriterLock())
            {
                _objects.Clear();

                foreach (var tuple in objectsToStore)
                {
                    var name = tuple.Item1;
                    var newValue = tuple.Item2;
                    if (name != null)
                    {
                        _objects[name] = newValue;

                        if (newValue is ITypeDataStorage storage)
                        {
                            storage.DataStorageUpdatedEvent += InvokeOnDataStorageUpdatedEvent;
                            storage.ParentStorage = this;
                        }
                    }
                }
            }

            InvokeOnDataStorageUpdatedEvent(this, new DataStorageUpdatedEventArgs(needToExpand));
        }

        /// <summary>
        /// Also serves as the handler attached to child storages, passing the original caller on
        /// unchanged.
        /// </summary>
        protected void InvokeOnDataStorageUpdatedEvent(ITypeDataStorage caller, DataStorageUpdatedEventArgs e)
        {
            DataStorageUpdatedEvent?.Invoke(caller, e);
        }

        /// <summary>
        /// Null for a null or missing name; any exception during the lookup also yields null.
        /// </summary>
        public virtual object Get(string objectName) { using (_locker.ReaderLock()) { try { return objectName != null && _objects.ContainsKey(objectName) ? _objects[objectName] : null; } catch { return null; } } }
        
        public virtual IEnumerable<object> Values { get { using (_locker.ReaderLock()) { return _objects.Values.ToList(); } } }
        #endregion

        #region Static Methods

        /// <summary>
        /// Walks ParentStorage links upward, inserting each name at the front so the root comes
        /// first; a storage S whose parent is R gives ["R", "S"].
        /// </summary>
        public static List<string> GetStorageHierarchy(ITypeDataStorage storage)
        {
            var hierarchyList = new List<string>();
            ITypeDataStorage tempStorage = storage;
            while (tempStorage != null)
            {
                hierarchyList.Insert(0, tempStorage.StorageName);
                tempStorage = tempStorage.ParentStorage;
            }
            return hierarchyList;
        }

        public static bool IsHierarchyStorageItemExist(ITypeDataStorage storage, string itemPath, out ITypeDataStorage retStorage)
        {
            retStorage = null;
            if (storage == null || string.IsNullOrEmpty(itemPath)) 
                return false;

            // The path is relative to the given storage, and that storage's own name is not part
            // of it.
            var namesOfStorageHierarchy = itemPath.Split('/');

            return IsHierarchyStorageItemExist(storage, namesOfStorageHierarchy, out retStorage);
        }

        /// <summary>
        /// Every name must exist at its level and hold a storage, the last name included. For
        /// example, "Srv/123" where 123 holds a LoginInfo ends on a non-storage and returns false.
        /// On success, retStorage is the storage reached by the last name.
        /// </summary>
        public static bool IsHierarchyStorageItemExist(ITypeDataStorage storage, string[] treeViewItemNames, out ITypeDataStorage retStorage)
        {
            retStorage = null;
            if (storage == null || treeViewItemNames == null || treeViewItemNames.Count() <= 0)
                return false;

            var treeViewItem = storage;

            for (var nameCounter = 0; nameCounter < treeViewItemNames.Count(); nameCounter++)
            {
                if ((treeViewItem != null) && treeViewItem.IsItemExist(treeViewItemNames[nameCounter]))
                {
                    treeViewItem = treeViewItem.Get(treeViewItemNames[nameCounter]) as ITypeDataStorage;
                }
                else
                {
                    treeViewItem = null;
                    break;
                }
            }

            retStorage = treeViewItem;

            return treeViewItem != null;
        }
        #endregion

    }
}
