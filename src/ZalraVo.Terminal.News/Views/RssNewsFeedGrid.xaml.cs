/*
 * Hands the grid's layout persistence to whoever subscribes to its two events and swallows any
 * exception they throw. Loading raises a restore and unloading raises a save, both with false; a
 * menu item raises a restore with true.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.ControlsLibrary.ExtendedControls;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.News.ViewModels;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.News.Views
{
    public partial class RssNewsFeedGrid
    {
        public delegate void SaveLayoutHandler(bool isDefault);

        public delegate void RestoreLayoutHandler(bool isDefault);

        public event SaveLayoutHandler SaveLayoutAction;
        public event SaveLayoutHandler RestoreLayoutAction;

        public RssNewsFeedGrid()
        {
            InitializeComponent();
        }

        private void RssNewsFeedGridControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no subscriber the null-conditional call does nothing, and a throwing
                // handler cannot stop the control from loading.
                RestoreLayoutAction?.Invoke(false);
            }
            catch
            {
                // ignored
            }
        }

        private void RssNewsFeedGridControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveLayoutAction?.Invoke(false);
            }
            catch
            {
                // ignored
            }
        }

        private void RestoreDefaultLayoutItem_OnItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Passes true, the only call that does, so subscribers receive the isDefault flag
                // set.
                RestoreLayoutAction?.Invoke(true);
            }
            catch
            {
                // ignored
            }
        }
    }
}
