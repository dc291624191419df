/*
 * Stores the explorer's favorite items as a serialized list. The constructor and LoadDefaults keep
 * the list non-null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common.Storages;

namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class ExplorerFavoritesConfig : BaseConfig
    {
        [DataMember(Name = "Items")]
        private List<FavoriteFullItemName> _items = null;

        public List<FavoriteFullItemName> Items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
            }
        }

        public ExplorerFavoritesConfig()
        {
            _items = new List<FavoriteFullItemName>();
        }

        internal override void LoadDefaults()
        {
            // Base defaults run first, then a list lost in deserialization is restored.
            base.LoadDefaults();

            if (_items == null)
            {
                _items = new List<FavoriteFullItemName>();
            }
        }
    }
}
