/*
 * Keeps a feed's articles newest first in two ways: UpdateItems rebuilds the whole list, and
 * AddNewItems inserts unseen articles into the existing list. Both match articles through
 * IsSameArticle, run under the base lock, and then mark the list loaded and refresh the count.
 * Opening an article and toggling its favorite mark only raise events carrying the model, so the
 * subscriber does the work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DevExpress.Mvvm;
using Infragistics.Collections;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.News.ViewModels
{
    /// <summary>
    /// A news feed (live news, crypto news, forex analytics): the articles newest first. Opening an
    /// article and keeping it among the favorites are left to the news view model, through
    /// OpenRssFeedItemEvent and SaveRemoveFavoriteRssFeedItem.
    /// </summary>
    public class RssNewsFeedViewModel : StockEventsViewModel<RssFeedItemViewModel>
    {
        public event Action<RssFeedItem> OpenRssFeedItemEvent = delegate { };
        public event Action<RssFeedItem, bool> SaveRemoveFavoriteRssFeedItem = delegate { };

        public RssNewsFeedViewModel(IController controller, ToolboxDevExpressGridConfig toolboxGridConfig) : base(controller, toolboxGridConfig)
        {
            // Opens the focused row's article if there is one, otherwise the selected row's.
            OpenCommand = new DelegateCommand(() => OpenRssFeedItemEvent(CurrentItem?.Model ?? SelectedItem?.Model), () => CurrentItem != null || SelectedItem != null);
            ChangeFavoritesCommand = new DelegateCommand(OnChangeFavorites, () => SelectedItem != null);
        }

        public DelegateCommand OpenCommand { get; }
        public DelegateCommand ChangeFavoritesCommand { get; }

        /// <summary>
        /// Replaces the articles; an article already listed keeps its row and its favorite mark.
        /// </summary>
        public void UpdateItems(List<RssFeedItem> itemsList)
        {
            lock (_itemsLockObj)
            {
                var items = new ObservableCollectionExtended<RssFeedItemViewModel>();
                // Favorites lives only in the row view model, so reusing the matched row keeps the
                // mark; that row also keeps its old model, and only unmatched articles get the
                // incoming instance.
                foreach (var item in (itemsList ?? new List<RssFeedItem>()).Where(i => i != null).OrderByDescending(i => i.PubDate))
                    items.Add(Items.FirstOrDefault(r => IsSameArticle(r.Model, item)) ?? new RssFeedItemViewModel(item));

                Items = items;
                IsItemsLoaded = true;
                UpdateTotalItemsCount();
            }
        }

        /// <summary>
        /// Adds the articles not listed yet, keeping the list newest first.
        /// </summary>
        public void AddNewItems(List<RssFeedItem> itemsList)
        {
            lock (_itemsLockObj)
            {
                foreach (var item in (itemsList ?? new List<RssFeedItem>()).Where(i => i != null))
                {
                    if (Items.Any(r => IsSameArticle(r.Model, item)))
                        continue;

                    var index = 0;
                    // Walks past every row at least as new, so a tie lands after the rows of equal
                    // date. Example: for rows 10:05, 10:00 and 09:50, a new 10:00 article goes in
                    // at index 2.
                    while (index < Items.Count && Items[index].PublishingDate >= item.PubDate)
                        index++;
                    Items.Insert(index, new RssFeedItemViewModel(item));
                }
                IsItemsLoaded = true;
                UpdateTotalItemsCount();
            }
        }

        private static bool IsSameArticle(RssFeedItem a, RssFeedItem b)
        {
            // A non-empty Guid on the listed article decides alone; without one, link and title
            // must both match. A null on either side never matches.
            return a != null && b != null && (!string.IsNullOrEmpty(a.Guid) ? a.Guid == b.Guid : a.Link == b.Link && a.Title == b.Title);
        }

        private void OnChangeFavorites()
        {
            var item = SelectedItem;
            if (item == null)
                return;

            // The mark flips in the row first, then the event reports the new value so the
            // subscriber can save it or remove it.
            item.Favorites = !item.Favorites;
            SaveRemoveFavoriteRssFeedItem(item.Model, item.Favorites);
        }

        public override string ToClipboardString()
        {
            var sb = new StringBuilder();
            foreach (var item in SelectedItems)
            {
                if (sb.Length > 0)
                    sb.AppendLine();
                sb.Append(item?.ToClipboardString());
            }
            return sb.ToString();
        }
    }
}
