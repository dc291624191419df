/*
 * Groups the explorer's common and favorites settings as two serialized child sections. The
 * constructor creates both. Data-contract deserialization does not run constructors, so
 * LoadDefaults recreates any missing child and then lets each child fill its own defaults.
 */
using System.Runtime.Serialization;

namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class ExplorerConfig : UIControlConfig
    {
        [DataMember(Name = "Common")]
        private ExplorerCommonConfig _common = null;

        [DataMember(Name = "Favorites")]
        private ExplorerFavoritesConfig _favorites = null;

        public ExplorerCommonConfig Common
        {
            get
            {
                return _common;
            }
            set
            {
                _common = value;
            }
        }

        public ExplorerFavoritesConfig Favorites
        {
            get
            {
                return _favorites;
            }
            set
            {
                _favorites = value;
            }
        }

        public ExplorerConfig()
        {
            _common = new ExplorerCommonConfig();
            _favorites = new ExplorerFavoritesConfig();
        }

        internal override void LoadDefaults()
        {
            if (_common == null)
            {
                _common = new ExplorerCommonConfig();
            }

            if (_favorites == null)
            {
                _favorites = new ExplorerFavoritesConfig();
            }

            // These calls run after the null checks, so both children exist when their defaults
            // are applied.
            _common.LoadDefaults();
            _favorites.LoadDefaults();
        }
    }
}
