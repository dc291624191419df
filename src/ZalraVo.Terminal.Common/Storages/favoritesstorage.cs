/*
 * Keeps favorites as a list of storage/item pairs instead of the base keyed collection, while
 * still fitting the storage interface. The file also defines the event arguments, menu item,
 * serialisable favorite name and run-command types used by the storages. Favorites are addressed
 * by the text "Storage/Item", and changes raise this class's own update event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace ZalraVo.Terminal.Common.Storages
{
    public class FavoritesDataStorage : TypeDataStorage, ITypeDataStorage
    {
        /// <summary>
        /// Declared again here and given an empty handler, so it can be raised without a null
        /// check. The base class's event is a separate member, and changes made here do not raise
        /// it.
        /// </summary>
        public event DataStorageUpdatedHandler DataStorageUpdatedEvent = delegate { };

        private readonly List<FavoriteFullItemName> _favorites = new List<FavoriteFullItemName>();

        #region ITypeDataStorage implementation

        public override ITypeDataStorage ParentStorage { get { return null; } set { } }

        public override string StorageName { get { return "Favorites"; } }

        public override string StorageDescription { get { return "Storage. Stores favorites."; } }

        public override string StoragePictureName { get { return ""; } }

        public override string StorageItemsPictureName { get { return ""; } }

        public override bool IsShow { get { return false; } set { } }
        
        public override IEnumerable<FunctionMenuItem> ParentFunctions { get { return null; } }

        public override IEnumerable<FunctionMenuItem> ItemsFunctions { get { return null; } }

        public override int ItemsCount { get { return _favorites.Count; } }

        /// <summary>
        /// Each favorite appears as "Storage/Item"; Storage "S" with Item "A" gives "S/A".
        /// </summary>
        public override IEnumerable<string> Items { get { return _favorites.Select(itArray => itArray.Storage + "/" + itArray.Item); } }

        /// <summary>
        /// Null gives false; otherwise the name is matched against the same "Storage/Item" text
        /// that Items returns.
        /// </summary>
        public override bool IsItemExist(string itemName) { return itemName != null && (_favorites.Find(sitem => sitem.Storage + "/" + sitem.Item == itemName) != null); }

        public override bool Remove(string objectName)
        {
            var isSuccessful = false;
            // Splits on the first slash only, so "S/A/B" means Storage "S" and Item "A/B". Text
            // with no slash removes nothing and raises no event. A two-part name raises the event
            // even when nothing matched.
            var namesArray = objectName.Split(new[] { '/' }, 2);
            if (namesArray.Count() == 2)
            {
                isSuccessful = _favorites.RemoveAll(sitem => sitem.Item == namesArray[1] && sitem.Storage == namesArray[0]) > 0;
                DataStorageUpdatedEvent(this, new DataStorageUpdatedEventArgs());
            }
            return isSuccessful;
        }

        public override void Clear()
        {
            _favorites.Clear();
            DataStorageUpdatedEvent(this, new DataStorageUpdatedEventArgs());
        }

        /// <summary>
        /// Ignores objectName and the expand flag; the object must be a FavoriteFullItemName, or
        /// the cast throws.
        /// </summary>
        public override bool Put(string objectName, object storeObject, bool needToExpand = false)
        {
            return Put((FavoriteFullItemName)storeObject);
        }
        
        object ITypeDataStorage.Get(string objectName)
        {

            return Get(objectName);
        }

        IEnumerable<object> ITypeDataStorage.Values { get { return Values; } }
        #endregion

        public bool Put(string objectName, FavoriteFullItemName storeObject)
        {
            return Put(storeObject);
        }

        public FavoriteFullItemName Get(string objectName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Matches on Storage and Item only. A match is replaced in place and returns false; a new
        /// pair is appended and returns true. Both paths raise the update event.
        /// </summary>
        public bool Put(FavoriteFullItemName item)
        {
            var indSbItem = _favorites.FindIndex(sitem => sitem.Item == item.Item && sitem.Storage == item.Storage); ;
            if (indSbItem != -1)
            {
                _favorites[indSbItem] = item;
                DataStorageUpdatedEvent(this, new DataStorageUpdatedEventArgs());
                return false;
            }
            _favorites.Add(item);
            DataStorageUpdatedEvent(this, new DataStorageUpdatedEventArgs());
            return true;
        }

        public bool IsItemExist(FavoriteFullItemName item) { return _favorites.FindIndex(sitem => sitem.Item == item.Item && sitem.Storage == item.Storage) != -1; }

        public bool Remove(FavoriteFullItemName item)
        {
            // Removes every matching pair and raises the event whether or not anything was
            // removed.
            var result = _favorites.RemoveAll(sitem => sitem.Item == item.Item && sitem.Storage == item.Storage) > 0;
            DataStorageUpdatedEvent(this, new DataStorageUpdatedEventArgs());
            return result;
        }

        /// <summary>
        /// Goes through Put, so a later duplicate replaces an earlier one and one event fires per
        /// item.
        /// </summary>
        public void Import(IEnumerable<FavoriteFullItemName> favorites)
        {
            foreach (var item in favorites)
            {
                Put(item);
            }
        }

        /// <summary>
        /// Returns a copy, so callers can change it without touching the stored list.
        /// </summary>
        public List<FavoriteFullItemName> ExportAll()
        {
            return _favorites.ToList();
        }

        public IEnumerable<FavoriteFullItemName> Values { get { lock (_favorites) { return _favorites.ToList(); } } }


    }

    public class DataStorageUpdatedEventArgs : EventArgs
    {
        /// <summary>
        /// Carries the needToExpand flag given to TypeDataStorage's Put and UpdateAll; false for
        /// every other change.
        /// </summary>
        public bool NeedToExpand { get; private set; }

        public DataStorageUpdatedEventArgs(bool needToExpand = false)
        {
            NeedToExpand = needToExpand;
        }
    }

    public class FunctionMenuItem
    {
        public String Name { get; set; }
        public String Description { get; set; }
        public String InputGestureText { get; set; }
    }

    /// <summary>
    /// Only Storage and Item are serialised; Icon and FullName are outside the data contract.
    /// </summary>
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class FavoriteFullItemName
    {
        [DataMember(Name = "Storage")]
        public string Storage { get; set; }
        [DataMember(Name = "Item")]
        public string Item { get; set; }
     
        public string FullName { get { return Storage + "/" + Item; } }

        public string Icon { get; set; }
    }



    public class RunCommandParameters : FavoriteFullItemName
    {
        public string Function { get; set; }

        /// <summary>
        /// Logs as "Storage/Item =&gt; Function".
        /// </summary>
        public override string ToString()
        {
            return Storage + "/" + Item + " => " + Function;
        }
    }
}
