/*
 * Keeps three separate lists of favorited feed items, one per news category, each saved under its
 * own key. The constructor fills all three with empty lists for objects built in code. Each getter
 * creates its list on first read when a loaded file lacked that key, so readers of the properties
 * never see null. Clear empties every existing list in place.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Settings.Profiles
{
    [DataContract(Name = "FavoriteNewsProfile", Namespace = "ZalraVo.Terminal")]
    public class FavoriteNewsProfile
    {
        [DataMember(Name = "FavoriteLiveNews")]
        private List<RssFeedItem> _favoriteLiveNewsList;

        [DataMember(Name = "FavoriteLiveCryptoNews")]
        private List<RssFeedItem> _favoriteLiveCryptoNewsList;

        [DataMember(Name = "FavoriteForexAnalytics")]
        private List<RssFeedItem> _favoriteForexAnalytics;

        public List<RssFeedItem> FavoriteLiveNews
        {
            // The ?? returns the stored list when there is one; otherwise the assignment stores a
            // new empty list and returns it.
            get { return _favoriteLiveNewsList ?? (_favoriteLiveNewsList = new List<RssFeedItem>()); }
            set { _favoriteLiveNewsList = value; }
        }

        public List<RssFeedItem> FavoriteLiveCryptoNews
        {
            get { return _favoriteLiveCryptoNewsList ?? (_favoriteLiveCryptoNewsList = new List<RssFeedItem>()); }
            set { _favoriteLiveCryptoNewsList = value; }
        }

        public List<RssFeedItem> FavoriteForexAnalytics
        {
            get { return _favoriteForexAnalytics ?? (_favoriteForexAnalytics = new List<RssFeedItem>()); }
            set { _favoriteForexAnalytics = value; }
        }

        public FavoriteNewsProfile()
        {
            _favoriteLiveNewsList = new List<RssFeedItem>();
            _favoriteLiveCryptoNewsList = new List<RssFeedItem>();
            _favoriteForexAnalytics = new List<RssFeedItem>();
        }

        /// <summary>
        /// Empties each list object instead of replacing it, so code already holding one of these
        /// lists sees it become empty. A null list is skipped and stays null.
        /// </summary>
        public void Clear()
        {
            if (_favoriteLiveNewsList != null)
            {
                _favoriteLiveNewsList.Clear();
            }

            if (_favoriteLiveCryptoNewsList != null)
            {
                _favoriteLiveCryptoNewsList.Clear();
            }

            if (_favoriteForexAnalytics != null)
            {
                _favoriteForexAnalytics.Clear();
            }
        }
    }
}
