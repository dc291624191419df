/*
 * Code-behind for a tabbed news view. It turns tab changes into NewsType notifications, routes a
 * double-clicked corporate action to the grid that holds it, and saves grid layouts. The
 * constructor writes the three RSS feed grids' freshly built layouts to their default files.
 * OnAppClosing writes those layouts to their user files and passes the close on to the other
 * grids. Layout paths come from Config, and the isDefault flag chooses between the default path
 * and the user path. Every layout save and restore catches and drops its own exceptions, so a
 * missing grid or an unwritable file never reaches the caller.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Miscellaneous;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.ControlsLibrary.ExtendedControls;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.News.Views
{
    /// <summary>
    /// Interaction logic for NewsControl.xaml
    /// </summary>
    public partial class NewsControl
    {
        /// <summary>
        /// Raised with the NewsType of the newly selected tab; tab changes are reported only while
        /// at least one handler is attached.
        /// </summary>
        public event Action<Common.Miscellaneous.NewsType> NewsSelectionChangedEvent;

        public NewsControl()
        {
            InitializeComponent();

            // Runs right after InitializeComponent with isDefault true, so every construction
            // overwrites each default layout file with the grid's layout as built from XAML.
            SaveLiveNewsGridLayout(true);
            SaveLiveCryptoNewsGridLayout(true);
            SaveForexAnalyticsGridLayout(true);

            // A details request from a row in CorpActionsGrid arrives here and jumps to the detail
            // grid that matches the action's type.
            CorpActionsGrid.ShowItemDetailsEvent += OnCorpActionDoubleClickEvent;
        }

        /// <summary>
        /// SelectionChanged is a routed event that also bubbles up from selectors nested inside the
        /// tabs, such as grids or combo boxes; the e.Source check keeps only changes whose source
        /// is a TabControl.
        /// </summary>
        private void NewsTabControl_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.Source is TabControl && NewsSelectionChangedEvent != null)
            {
                // Tabs are tested in this order and only the first selected one is reported; if
                // none of the listed tabs is selected, nothing is raised.
                if (tabItemLiveNews.IsSelected)
                {
                    NewsSelectionChangedEvent?.Invoke(Common.Miscellaneous.NewsType.LiveNews);
                }
                else if (tabItemLiveCryptoNews.IsSelected)
                {
                    NewsSelectionChangedEvent?.Invoke(Common.Miscellaneous.NewsType.LiveCryptoNews);
                }
                else if (tabItemForexAnalytics.IsSelected)
                {
                    NewsSelectionChangedEvent?.Invoke(Common.Miscellaneous.NewsType.ForexAnalytics);
                }
                else if (tabItemEconomicCalendar.IsSelected)
                {
                    NewsSelectionChangedEvent?.Invoke(Common.Miscellaneous.NewsType.EconomicCalendar);
                }
                else if (tabItemCorpActions.IsSelected)
                {
                    NewsSelectionChangedEvent?.Invoke(Common.Miscellaneous.NewsType.CorpActions);
                }
                else if (tabItemRecentSplits.IsSelected)
                {
                    NewsSelectionChangedEvent?.Invoke(Common.Miscellaneous.NewsType.RecentSplits);
                }
                else if (tabItemUpcomingSplits.IsSelected)
                {
                    NewsSelectionChangedEvent?.Invoke(Common.Miscellaneous.NewsType.UpcomingSplits);
                }
                else if (tabItemUpcomingDividends.IsSelected)
                {
                    NewsSelectionChangedEvent?.Invoke(Common.Miscellaneous.NewsType.UpcomingDividends);
                }
                else if (tabItemRecentDividends.IsSelected)
                {
                    NewsSelectionChangedEvent?.Invoke(Common.Miscellaneous.NewsType.RecentDividends);
                }
                else if (tabItemRecentMergersAndAcquisitions.IsSelected)
                {
                    NewsSelectionChangedEvent?.Invoke(Common.Miscellaneous.NewsType.RecentMergerAndAcquisitions);
                }
                else if (tabItemUpcomingMergersAndAcquisitions.IsSelected)
                {
                    NewsSelectionChangedEvent?.Invoke(Common.Miscellaneous.NewsType.UpcomingMergerAndAcquisitions);
                }
                else if (tabItemRecentIpos.IsSelected)
                {
                    NewsSelectionChangedEvent?.Invoke(Common.Miscellaneous.NewsType.RecentIpos);
                }
                else if (tabItemUpcomingIpos.IsSelected)
                {
                    NewsSelectionChangedEvent?.Invoke(Common.Miscellaneous.NewsType.UpcomingIpos);
                }
                else if (tabItemRecentEarnings.IsSelected)
                {
                    NewsSelectionChangedEvent?.Invoke(Common.Miscellaneous.NewsType.RecentEarnings);
                }
                else if (tabItemUpcomingEarnings.IsSelected)
                {
                    NewsSelectionChangedEvent?.Invoke(Common.Miscellaneous.NewsType.UpcomingEarnings);
                }
            }
        }

        /// <summary>
        /// A null payload is ignored. For most types the target tab is selected first so its grid
        /// becomes visible, then the item given by LinkToAction is selected and scrolled into view
        /// in that grid.
        /// </summary>
        private void OnCorpActionDoubleClickEvent(object sender, CorpActionViewModel e)
        {
            if(e == null)
                return;

            switch (e.Type)
            {
                case CorpActionTypes.RecentDividend:
                    tabItemRecentDividends.IsSelected = true;
                    RecentDividendsGrid.SelectItemAndScrollTo(e.LinkToAction);
                    break;
                case CorpActionTypes.UpcomingDividend:
                    tabItemUpcomingDividends.IsSelected = true;
                    UpcomingDividendsGrid.SelectItemAndScrollTo(e.LinkToAction);
                    break;
                case CorpActionTypes.RecentSplit:
                    tabItemRecentSplits.IsSelected = true;
                    RecentSplitsGrid.SelectItemAndScrollTo(e.LinkToAction);
                    break;
                case CorpActionTypes.UpcomingSplit:
                    tabItemUpcomingSplits.IsSelected = true;
                    UpcomingSplitsGrid.SelectItemAndScrollTo(e.LinkToAction);
                    break;
                case CorpActionTypes.RecentMnA:
                    tabItemRecentMergersAndAcquisitions.IsSelected = true;
                    RecentMergersAndAcquisitionsGrid.SelectItemAndScrollTo(e.LinkToAction);
                    break;
                case CorpActionTypes.UpcomingMnA:
                    tabItemUpcomingMergersAndAcquisitions.IsSelected = true;
                    UpcomingMergersAndAcquisitionsGrid.SelectItemAndScrollTo(e.LinkToAction);
                    break;
                // IPO actions do not switch tabs; the IPO grid is asked to show the item's details
                // instead.
                case CorpActionTypes.RecentIpo:
                    RecentIposGrid.ShowItemDetails(e.LinkToAction);
                    break;
                case CorpActionTypes.UpcomingIpo:
                    UpcomingIposGrid.ShowItemDetails(e.LinkToAction);
                    break;
                case CorpActionTypes.RecentEarning:
                    tabItemRecentEarnings.IsSelected = true;
                    RecentEarningsGrid.SelectItemAndScrollTo(e.LinkToAction);
                    break;
                case CorpActionTypes.UpcomingEarning:
                    tabItemUpcomingEarnings.IsSelected = true;
                    UpcomingEarningsGrid.SelectItemAndScrollTo(e.LinkToAction);
                    break;
                // Any type not matched above, including undefined enum values, does nothing.
                default:
                    return;
            }
        }

        /// <summary>
        /// Saves the three feed grids' layouts to their user paths, then lets each of the other
        /// grids run its own closing step.
        /// </summary>
        public void OnAppClosing()
        {
            // One try block wraps every step, so an exception from any step skips all the steps
            // after it; the null-conditional calls skip grids that are null.
            try
            {
                SaveLiveNewsGridLayout(false);
                SaveLiveCryptoNewsGridLayout(false);
                SaveForexAnalyticsGridLayout(false);
                EconomicCalendarGrid?.OnAppClosing();
                UpcomingDividendsGrid?.OnAppClosing();
                RecentDividendsGrid?.OnAppClosing();
                RecentSplitsGrid?.OnAppClosing();
                UpcomingSplitsGrid?.OnAppClosing();
                RecentMergersAndAcquisitionsGrid?.OnAppClosing();
                UpcomingMergersAndAcquisitionsGrid?.OnAppClosing();
                RecentIposGrid?.OnAppClosing();
                UpcomingIposGrid?.OnAppClosing();
                UpcomingEarningsGrid?.OnAppClosing();
                RecentEarningsGrid?.OnAppClosing();
            }
            catch
            {
                // ignored
            }
        }


        /// <summary>
        /// isDefault true writes to the default layout path and false to the user path. Nothing is
        /// written when the grid, its inner RssNewsFeedGridControl or the path is null or empty,
        /// and write errors are swallowed.
        /// </summary>
        private void SaveLiveNewsGridLayout(bool isDefault)
        {
            var layoutFilePath = isDefault ? Config.DefaultLiveNewsGridLayoutFilePath : Config.LiveNewsGridLayoutFilePath;
            try
            {
                if(LiveNewsGrid?.RssNewsFeedGridControl != null && !string.IsNullOrEmpty(layoutFilePath))
                    LiveNewsGrid.RssNewsFeedGridControl.SaveLayoutToXml(layoutFilePath);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Follows the same rules as SaveLiveNewsGridLayout, for the crypto feed grid and its own
        /// pair of Config paths.
        /// </summary>
        private void SaveLiveCryptoNewsGridLayout(bool isDefault)
        {
            var layoutFilePath = isDefault ? Config.DefaultLiveCryptoNewsGridLayoutFilePath : Config.LiveCryptoNewsGridLayoutFilePath;
            try
            {
                if (LiveCryptoNewsGrid?.RssNewsFeedGridControl != null && !string.IsNullOrEmpty(layoutFilePath))
                    LiveCryptoNewsGrid.RssNewsFeedGridControl.SaveLayoutToXml(layoutFilePath);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Follows the same rules as SaveLiveNewsGridLayout, for the forex analytics grid and its
        /// own pair of Config paths.
        /// </summary>
        private void SaveForexAnalyticsGridLayout(bool isDefault)
        {
            var layoutFilePath = isDefault ? Config.DefaultForexAnalyticsGridLayoutFilePath : Config.ForexAnalyticsGridLayoutFilePath;
            try
            {
                if (ForexAnalyticsGrid?.RssNewsFeedGridControl != null && !string.IsNullOrEmpty(layoutFilePath))
                    ForexAnalyticsGrid.RssNewsFeedGridControl.SaveLayoutToXml(layoutFilePath);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Reads the layout back from the chosen path. Besides the grid and path checks, the file
        /// must already exist, so when no file has been saved yet the grid keeps its current
        /// layout. Read errors such as a malformed file are swallowed.
        /// </summary>
        private void RestoreLiveNewsGridLayout(bool isDefault)
        {
            var layoutFilePath = isDefault ? Config.DefaultLiveNewsGridLayoutFilePath : Config.LiveNewsGridLayoutFilePath;
            try
            {
                if (LiveNewsGrid?.RssNewsFeedGridControl != null && !string.IsNullOrEmpty(layoutFilePath) && System.IO.File.Exists(layoutFilePath))
                    LiveNewsGrid.RssNewsFeedGridControl.RestoreLayoutFromXml(layoutFilePath);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Follows the same rules as RestoreLiveNewsGridLayout, for the crypto feed grid, including
        /// the file-exists check.
        /// </summary>
        private void RestoreLiveCryptoNewsGridLayout(bool isDefault)
        {
            var layoutFilePath = isDefault ? Config.DefaultLiveCryptoNewsGridLayoutFilePath : Config.LiveCryptoNewsGridLayoutFilePath;
            try
            {
                if (LiveCryptoNewsGrid?.RssNewsFeedGridControl != null && !string.IsNullOrEmpty(layoutFilePath) && System.IO.File.Exists(layoutFilePath))
                    LiveCryptoNewsGrid.RssNewsFeedGridControl.RestoreLayoutFromXml(layoutFilePath);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Follows the same rules as RestoreLiveNewsGridLayout, for the forex analytics grid,
        /// including the file-exists check.
        /// </summary>
        private void RestoreForexAnalyticsGridLayout(bool isDefault)
        {
            var layoutFilePath = isDefault ? Config.DefaultForexAnalyticsGridLayoutFilePath : Config.ForexAnalyticsGridLayoutFilePath;
            try
            {
                if (ForexAnalyticsGrid?.RssNewsFeedGridControl != null && !string.IsNullOrEmpty(layoutFilePath) && System.IO.File.Exists(layoutFilePath))
                    ForexAnalyticsGrid.RssNewsFeedGridControl.RestoreLayoutFromXml(layoutFilePath);
            }
            catch
            {
                // ignored
            }
        }
    }
}
