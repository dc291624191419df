/*
 * Declares the contract for a store that holds objects under string names, can sit under a parent
 * store, exposes display and menu settings, and notifies handlers through an event that passes the
 * storage itself as sender.
 */
using System.Collections.Generic;

namespace ZalraVo.Terminal.Common.Storages
{
    public delegate void DataStorageUpdatedHandler(ITypeDataStorage sender, DataStorageUpdatedEventArgs e);
    public interface ITypeDataStorage
    {
        event DataStorageUpdatedHandler DataStorageUpdatedEvent;

        /// <summary>
        /// Typed as the same interface, so one storage can hang under another and form a tree.
        /// </summary>
        ITypeDataStorage ParentStorage { get; set; }

        string StorageName { get; }
        string StorageDescription { get; }
        string StoragePictureName { get; }
        string StorageItemsPictureName { get; }

        bool IsShow { get; set; }
        bool IsExpandedByDefault { get; set; }

        IEnumerable<FunctionMenuItem> ParentFunctions { get; }
        IEnumerable<FunctionMenuItem> ItemsFunctions { get; }

        int ItemsCount { get; }

        IEnumerable<string> Items { get; }

        bool IsItemExist(string itemName);
        bool Remove(string objectName);
        void Clear();
        bool Put(string objectName, object storeObject, bool needToExpand = false);
        object Get(string objectName);

        IEnumerable<object> Values { get; }
    }
}
