/*
 * Does for the journal grid's Time, Level and Message columns what the gross trade view model does
 * for its columns. The constructor loads widths from the model, choosing auto-arrange or stored
 * widths by AutoArrange. Each changed width is then written back as a string into all three
 * entries' Width. While loading, _isLoading suppresses that write-back.
 */
using System.Windows.Controls;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.Core.ViewModels
{
    public class ToolboxJournalConfigViewModel : BaseGridConfigViewModel<ToolboxJournalConfig>
    {
        /// <summary>
        /// True only during LoadColumnWidths. It stops the setters it calls from saving half-loaded
        /// widths.
        /// </summary>
        private bool _isLoading;
        private DataGridLength _timeColumnWidth;
        private DataGridLength _levelColumnWidth;
        private DataGridLength _messageColumnWidth;

        #region Constructor

        public ToolboxJournalConfigViewModel(ToolboxJournalConfig model) : base(model)
        {
            LoadColumnWidths();
        }

        #endregion

        #region Column width properties

        public DataGridLength TimeColumnWidth
        {
            get => _timeColumnWidth;
            set
            {
                if (_timeColumnWidth == value)
                    return;
                _timeColumnWidth = value;
                RaisePropertyChanged(nameof(TimeColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength LevelColumnWidth
        {
            get => _levelColumnWidth;
            set
            {
                if (_levelColumnWidth == value)
                    return;
                _levelColumnWidth = value;
                RaisePropertyChanged(nameof(LevelColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength MessageColumnWidth
        {
            get => _messageColumnWidth;
            set
            {
                if (_messageColumnWidth == value)
                    return;
                _messageColumnWidth = value;
                RaisePropertyChanged(nameof(MessageColumnWidth));
                SaveColumnsWidths();
            }
        }

        #endregion

        protected override void LoadColumnWidths()
        {
            if (Model.Columns is not ToolboxJournalColumns columns)
                return;
            try
            {
                // Set before the setters run. Otherwise assigning TimeColumnWidth would save Level
                // and Message from their unloaded fields.
                _isLoading = true;
                TimeColumnWidth = Model.AutoArrange ? columns.Time.ColumnAutoArrangeWidth : columns.Time.ColumnWidth;
                LevelColumnWidth = Model.AutoArrange ? columns.Level.ColumnAutoArrangeWidth : columns.Level.ColumnWidth;
                MessageColumnWidth = Model.AutoArrange ? columns.Message.ColumnAutoArrangeWidth : columns.Message.ColumnWidth;
            }
            finally
            {
                // Reset in finally, so a throw while reading an entry does not leave saving
                // switched off.
                _isLoading = false;
            }
        }

        /// <summary>
        /// Rewrites all three Width strings on any single change. Returns early while loading or
        /// when Columns is not a ToolboxJournalColumns, including null.
        /// </summary>
        protected override void SaveColumnsWidths()
        {
            if (_isLoading)
                return;
            if (Model.Columns is not ToolboxJournalColumns columns)
                return;
            columns.Time.Width = TimeColumnWidth.ToString();
            columns.Level.Width = LevelColumnWidth.ToString();
            columns.Message.Width = MessageColumnWidth.ToString();
        }
    }
}
