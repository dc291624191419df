/*
 * Code-behind for the journal grid: handles Ctrl+A select-all, formats the Time column, and keeps
 * the grid layout in XML files keyed by the control's name. The XAML-defined default layout is
 * written at construction and on the first load, before the user's saved layout is restored. The
 * user layout is saved on unload and at app close, and a menu item reloads the default. Layout
 * errors are swallowed, except when restoring the default, which logs at debug level.
 */
namespace ZalraVo.Terminal.Journal.Views
{
    using System;
    using System.Windows.Input;
    using System.IO;
    using System.Windows.Controls;
    using DevExpress.Xpf.Bars;
    using DevExpress.Xpf.Grid;
    using ZalraVo.Terminal.Logger;
    using ZalraVo.Terminal.Logger.LogWriters;
    using ZalraVo.Terminal.Settings.Configs;

    /// <summary>
    /// Interaction logic for Journal.xaml
    /// </summary>
    public partial class Journal
    {
        /// <summary>
        /// Makes Loaded write the default file only once per instance, so a later load does not
        /// overwrite it with the user layout restored earlier.
        /// </summary>
        private bool defaultLayoutSaved;

        public Journal()
        {
            InitializeComponent();

            try
            {
                // Saves the layout as the XAML defines it, before any user layout is applied.
                if (this.JournalGridControl != null)
                    this.JournalGridControl.SaveLayoutToXml(Config.GetDefaultLayoutFilePathByGridName(this.Name));
            }
            catch
            {
            }
        }

        private void Journal_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Only Ctrl alone with A matches; Ctrl+Shift+A does not. Marking the event handled
            // stops further processing of the key.
            if (e.KeyboardDevice.Modifiers == ModifierKeys.Control && e.Key == Key.A)
            {
                if (this.JournalGridControl != null)
                    this.JournalGridControl.SelectAll();

                e.Handled = true;
            }
        }

        private void JournalGridControl_OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // try save default layout
            try
            {
                // The default must be saved before the user layout is restored below; otherwise
                // the default file would capture the user's layout.
                if (this.JournalGridControl != null && !this.defaultLayoutSaved)
                {
                    this.JournalGridControl.SaveLayoutToXml(Config.GetDefaultLayoutFilePathByGridName(this.Name));
                    this.defaultLayoutSaved = true;
                }
            }
            catch
            {
            }

            // try restore saved layout
            try
            {
                var layoutFilePath = Config.GetLayoutFilePathByGridName(this.Name);

                // With no saved file, as on first run, the grid keeps its XAML layout.
                if (File.Exists(layoutFilePath) && this.JournalGridControl != null)
                    this.JournalGridControl.RestoreLayoutFromXml(layoutFilePath);
            }
            catch
            {
            }
        }

        private void JournalGridControl_OnUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Writes the current layout to the per-grid file that the next load restores.
                if (this.JournalGridControl != null)
                    this.JournalGridControl.SaveLayoutToXml(Config.GetLayoutFilePathByGridName(this.Name));
            }
            catch
            {
            }
        }

        public void OnAppClosing()
        {
            try
            {
                // Saves at app close as well, in case the control is never unloaded.
                if (this.JournalGridControl != null)
                    this.JournalGridControl.SaveLayoutToXml(Config.GetLayoutFilePathByGridName(this.Name));
            }
            catch
            {
            }
        }

        private void RestoreDefaultLayoutItem_OnItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Restores only when the default file exists; on failure the exception is logged
                // at debug level.
                if (File.Exists(Config.GetDefaultLayoutFilePathByGridName(this.Name)) && this.JournalGridControl != null)
                    this.JournalGridControl.RestoreLayoutFromXml(Config.GetDefaultLayoutFilePathByGridName(this.Name));
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.UI, ex.ToString());
            }
        }

        private void JournalGridControl_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Shows the item's formatted TimeStr in the Time column instead of the grid's default
            // formatting of the field.
            if (e.Column.FieldName == "Time")
            {
                if (e.Row is LogItemsControlWriter.Item item)
                    e.DisplayText = item.TimeStr;
            }
        }
    }
}
