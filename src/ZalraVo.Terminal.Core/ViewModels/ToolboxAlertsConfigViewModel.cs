/*
 * Keeps the widths of an eight-column alerts grid in step with a ToolboxAlertsConfig model. The
 * constructor copies widths from the model's column entries into the bound properties. After that,
 * each width the view changes raises a property change and writes all eight widths back to the
 * model as strings. A loading flag blocks those write-backs while the model is being read. Loading
 * and saving both do nothing when the model's Columns is not a ToolboxAlertsColumns.
 */
using System.Windows.Controls;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.Core.ViewModels
{
    public class ToolboxAlertsConfigViewModel : BaseGridConfigViewModel<ToolboxAlertsConfig>
    {
        /// <summary>
        /// True only while LoadColumnWidths runs. The property setters it drives then skip
        /// SaveColumnsWidths, so a half-loaded set of widths never overwrites the stored ones.
        /// </summary>
        private bool _isLoading;

        private DataGridLength _symbolColumnWidth;
        private DataGridLength _conditionColumnWidth;
        private DataGridLength _counterColumnWidth;
        private DataGridLength _limitColumnWidth;
        private DataGridLength _timeoutColumnWidth;
        private DataGridLength _expirationColumnWidth;
        private DataGridLength _actionColumnWidth;
        private DataGridLength _sourceColumnWidth;


        public ToolboxAlertsConfigViewModel(ToolboxAlertsConfig model) : base(model)
        {
            // Runs after the base constructor has taken the model. Because of the loading flag,
            // this first fill writes nothing back to the model.
            LoadColumnWidths();
        }

        #region Properties

        public DataGridLength SymbolColumnWidth
        {
            get => _symbolColumnWidth;
            set
            {
                // The early return means that when the view sets the same width again, no
                // notification is raised and no save happens. The other seven width properties
                // follow the same pattern.
                if (_symbolColumnWidth == value)
                {
                    return;
                }

                _symbolColumnWidth = value;
                RaisePropertyChanged(nameof(SymbolColumnWidth));
                // Saves every column, not only this one, so the model always holds a full snapshot
                // of the current grid widths.
                SaveColumnsWidths();
            }
        }

        public DataGridLength ConditionColumnWidth
        {
            get => _conditionColumnWidth;
            set
            {
                if (_conditionColumnWidth == value)
                {
                    return;
                }

                _conditionColumnWidth = value;
                RaisePropertyChanged(nameof(ConditionColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength CounterColumnWidth
        {
            get => _counterColumnWidth;
            set
            {
                if (_counterColumnWidth == value)
                {
                    return;
                }

                _counterColumnWidth = value;
                RaisePropertyChanged(nameof(CounterColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength LimitColumnWidth
        {
            get => _limitColumnWidth;
            set
            {
                if (_limitColumnWidth == value)
                {
                    return;
                }

                _limitColumnWidth = value;
                RaisePropertyChanged(nameof(LimitColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength TimeoutColumnWidth
        {
            get => _timeoutColumnWidth;
            set
            {
                if (_timeoutColumnWidth == value)
                {
                    return;
                }

                _timeoutColumnWidth = value;
                RaisePropertyChanged(nameof(TimeoutColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength ExpirationColumnWidth
        {
            get => _expirationColumnWidth;
            set
            {
                if (_expirationColumnWidth == value)
                {
                    return;
                }

                _expirationColumnWidth = value;
                RaisePropertyChanged(nameof(ExpirationColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength ActionColumnWidth
        {
            get => _actionColumnWidth;
            set
            {
                if (_actionColumnWidth == value)
                {
                    return;
                }

                _actionColumnWidth = value;
                RaisePropertyChanged(nameof(ActionColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength SourceColumnWidth
        {
            get => _sourceColumnWidth;
            set
            {
                if (_sourceColumnWidth == value)
                {
                    return;
                }

                _sourceColumnWidth = value;
                RaisePropertyChanged(nameof(SourceColumnWidth));
                SaveColumnsWidths();
            }
        }

        #endregion

        protected override void LoadColumnWidths()
        {
            // A Columns value of any other type, or null, leaves the current widths as they are.
            if (Model.Columns is not ToolboxAlertsColumns columns)
            {
                return;
            }

            // The finally block clears the flag even if reading a column entry throws, so later
            // resizes by the user are still saved.
            try
            {
                _isLoading = true;

                // With AutoArrange on, each column takes its ColumnAutoArrangeWidth, otherwise its
                // ColumnWidth. For example, with AutoArrange off, Symbol's stored ColumnWidth goes
                // to SymbolColumnWidth, and the setter's save is skipped because the flag is set.
                SymbolColumnWidth = Model.AutoArrange ? columns.Symbol.ColumnAutoArrangeWidth : columns.Symbol.ColumnWidth;
                ConditionColumnWidth = Model.AutoArrange ? columns.Condition.ColumnAutoArrangeWidth : columns.Condition.ColumnWidth;
                CounterColumnWidth = Model.AutoArrange ? columns.Counter.ColumnAutoArrangeWidth : columns.Counter.ColumnWidth;
                LimitColumnWidth = Model.AutoArrange ? columns.Limit.ColumnAutoArrangeWidth : columns.Limit.ColumnWidth;
                TimeoutColumnWidth = Model.AutoArrange ? columns.Timeout.ColumnAutoArrangeWidth : columns.Timeout.ColumnWidth;
                ExpirationColumnWidth = Model.AutoArrange ? columns.Expiration.ColumnAutoArrangeWidth : columns.Expiration.ColumnWidth;
                ActionColumnWidth = Model.AutoArrange ? columns.Action.ColumnAutoArrangeWidth : columns.Action.ColumnWidth;
                SourceColumnWidth = Model.AutoArrange ? columns.Source.ColumnAutoArrangeWidth : columns.Source.ColumnWidth;
            }
            finally
            {
                _isLoading = false;
            }
        }

        protected override void SaveColumnsWidths()
        {
            // Without this return, the first property assigned during loading would write back the
            // seven widths that had not been loaded yet.
            if (_isLoading)
            {
                return;
            }

            // Checked again on every save, because the model's Columns may not be a
            // ToolboxAlertsColumns.
            if (Model.Columns is not ToolboxAlertsColumns columns)
            {
                return;
            }

            // Widths are stored as DataGridLength text. For example, a pixel width of 120 becomes
            // "120", a star width of 2 becomes "2*" and an auto width becomes "Auto".
            columns.Symbol.Width = SymbolColumnWidth.ToString();
            columns.Condition.Width = ConditionColumnWidth.ToString();
            columns.Counter.Width = CounterColumnWidth.ToString();
            columns.Limit.Width = LimitColumnWidth.ToString();
            columns.Timeout.Width = TimeoutColumnWidth.ToString();
            columns.Expiration.Width = ExpirationColumnWidth.ToString();
            columns.Action.Width = ActionColumnWidth.ToString();
            columns.Source.Width = SourceColumnWidth.ToString();
        }
    }
}
