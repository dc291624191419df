/*
 * Keeps fourteen DataGrid column widths and seven column-visibility flags in step with a
 * ToolboxNetTradeConfig model. On construction, LoadColumnWidths copies each column's width from
 * the model, taking the auto-arrange width or the stored width according to Model.AutoArrange.
 * After that, any width setter that receives a new value raises a change notification and calls
 * SaveColumnsWidths, which writes all fourteen widths back to the model as strings. The _isLoading
 * flag is shared between the two methods so that setters fired during loading do not save. The
 * Show properties have no fields and read and write IsVisible on the model directly.
 */
using System.Windows.Controls;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.Core.ViewModels
{
    public class ToolboxNetTradeConfigViewModel : BaseGridConfigViewModel<ToolboxNetTradeConfig>
    {
        /// <summary>
        /// True only while LoadColumnWidths runs. SaveColumnsWidths checks it so the setter calls
        /// made by loading do not write back to the model.
        /// </summary>
        private bool _isLoading;

        /// <summary>
        /// Backing fields for the width properties. They keep their default DataGridLength until
        /// LoadColumnWidths assigns them, and stay at that default if the model's Columns is not a
        /// ToolboxNetTradeColumns.
        /// </summary>
        private DataGridLength _orderColumnWidth;
        private DataGridLength _openTimeColumnWidth;
        private DataGridLength _typeColumnWidth;
        private DataGridLength _volumeColumnWidth;
        private DataGridLength _symbolColumnWidth;
        private DataGridLength _openPriceColumnWidth;
        private DataGridLength _currentPriceColumnWidth;
        private DataGridLength _grossPLColumnWidth;
        private DataGridLength _maxVisibleVolumeColumnWidth;
        private DataGridLength _commissionColumnWidth;
        private DataGridLength _swapColumnWidth;
        private DataGridLength _profitColumnWidth;
        private DataGridLength _commentsColumnWidth;
        private DataGridLength _expirationColumnWidth;

        public ToolboxNetTradeConfigViewModel(ToolboxNetTradeConfig model) : base(model)
        {
            // Fills the width fields straight away, so a bound grid reads model-based widths from
            // the start. The _isLoading guard keeps this first fill from saving anything.
            LoadColumnWidths();
        }

        /// <summary>
        /// Every width property below follows this pattern: compare, store, notify, then save all
        /// widths. None of them looks at AutoArrange, so a user resize is always saved to the
        /// column's Width string.
        /// </summary>
        public DataGridLength OrderColumnWidth
        {
            get { return _orderColumnWidth; }
            set
            {
                // Skips both the notification and the save when the grid reports the same width
                // again. This also means a loaded value equal to the current field changes
                // nothing.
                if (_orderColumnWidth == value) return;

                _orderColumnWidth = value;

                RaisePropertyChanged(nameof(OrderColumnWidth));
                // Saves after notifying, so listeners already see the new value. The save rewrites
                // all fourteen column strings, not just this one.
                SaveColumnsWidths();
            }
        }

        public DataGridLength OpenTimeColumnWidth
        {
            get { return _openTimeColumnWidth; }
            set
            {
                if (_openTimeColumnWidth == value) return;

                _openTimeColumnWidth = value;

                RaisePropertyChanged(nameof(OpenTimeColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength TypeColumnWidth
        {
            get { return _typeColumnWidth; }
            set
            {
                if (_typeColumnWidth == value) return;

                _typeColumnWidth = value;

                RaisePropertyChanged(nameof(TypeColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength VolumeColumnWidth
        {
            get { return _volumeColumnWidth; }
            set
            {
                if (_volumeColumnWidth == value) return;

                _volumeColumnWidth = value;

                RaisePropertyChanged(nameof(VolumeColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength SymbolColumnWidth
        {
            get { return _symbolColumnWidth; }
            set
            {
                if (_symbolColumnWidth == value) return;

                _symbolColumnWidth = value;

                RaisePropertyChanged(nameof(SymbolColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength OpenPriceColumnWidth
        {
            get { return _openPriceColumnWidth; }
            set
            {
                if (_openPriceColumnWidth == value) return;

                _openPriceColumnWidth = value;

                RaisePropertyChanged(nameof(OpenPriceColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength CurrentPriceColumnWidth
        {
            get { return _currentPriceColumnWidth; }
            set
            {
                if (_currentPriceColumnWidth == value) return;

                _currentPriceColumnWidth = value;

                RaisePropertyChanged(nameof(CurrentPriceColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength GrossPLColumnWidth
        {
            get { return _grossPLColumnWidth; }
            set
            {
                if (_grossPLColumnWidth == value) return;

                _grossPLColumnWidth = value;

                RaisePropertyChanged(nameof(GrossPLColumnWidth));
                SaveColumnsWidths();
            }
        }

        /// <summary>
        /// Saved to the model's MaxVisibleVolume column, like the other widths. Its visibility is
        /// toggled separately through ShowMaxVisibleVolumeColumn.
        /// </summary>
        public DataGridLength MaxVisibleVolumeColumnWidth
        {
            get { return _maxVisibleVolumeColumnWidth; }
            set
            {
                if (_maxVisibleVolumeColumnWidth == value) return;

                _maxVisibleVolumeColumnWidth = value;

                RaisePropertyChanged(nameof(MaxVisibleVolumeColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength CommissionColumnWidth
        {
            get { return _commissionColumnWidth; }
            set
            {
                if (_commissionColumnWidth == value) return;

                _commissionColumnWidth = value;

                RaisePropertyChanged(nameof(CommissionColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength SwapColumnWidth
        {
            get { return _swapColumnWidth; }
            set
            {
                if (_swapColumnWidth == value) return;

                _swapColumnWidth = value;

                RaisePropertyChanged(nameof(SwapColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength ProfitColumnWidth
        {
            get { return _profitColumnWidth; }
            set
            {
                if (_profitColumnWidth == value) return;

                _profitColumnWidth = value;

                RaisePropertyChanged(nameof(ProfitColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength CommentsColumnWidth
        {
            get { return _commentsColumnWidth; }
            set
            {
                if (_commentsColumnWidth == value) return;

                _commentsColumnWidth = value;

                RaisePropertyChanged(nameof(CommentsColumnWidth));
                SaveColumnsWidths();
            }
        }

        /// <summary>
        /// Expiration is loaded and saved between MaxVisibleVolume and Commission rather than in
        /// the order the properties are declared. Because of the _isLoading guard, that order has
        /// no effect on the result.
        /// </summary>
        public DataGridLength ExpirationColumnWidth
        {
            get { return _expirationColumnWidth; }
            set
            {
                if (_expirationColumnWidth == value) return;

                _expirationColumnWidth = value;

                RaisePropertyChanged(nameof(ExpirationColumnWidth));
                SaveColumnsWidths();
            }
        }

        /// <summary>
        /// Copies each column's width from the model through the public setters, so bound views get
        /// change notifications. For example, with AutoArrange true, Order takes
        /// columns.Order.ColumnAutoArrangeWidth; otherwise it takes columns.Order.ColumnWidth.
        /// </summary>
        protected override void LoadColumnWidths()
        {
            // If Columns has some other type, or is null, the method returns without touching any
            // field, so the widths keep their current values.
            if (Model.Columns is not ToolboxNetTradeColumns columns)
                return;

            try
            {
                // Without this flag, each of the fourteen setter calls below would run
                // SaveColumnsWidths in the middle of loading. That would write half-loaded widths
                // into the model's Width strings, and with AutoArrange on it would overwrite them
                // with the auto-arrange widths.
                _isLoading = true;

                OrderColumnWidth = Model.AutoArrange ? columns.Order.ColumnAutoArrangeWidth : columns.Order.ColumnWidth;
                OpenTimeColumnWidth = Model.AutoArrange ? columns.OpenTime.ColumnAutoArrangeWidth : columns.OpenTime.ColumnWidth;
                TypeColumnWidth = Model.AutoArrange ? columns.Type.ColumnAutoArrangeWidth : columns.Type.ColumnWidth;
                VolumeColumnWidth = Model.AutoArrange ? columns.Volume.ColumnAutoArrangeWidth : columns.Volume.ColumnWidth;
                SymbolColumnWidth = Model.AutoArrange ? columns.Symbol.ColumnAutoArrangeWidth : columns.Symbol.ColumnWidth;
                OpenPriceColumnWidth = Model.AutoArrange ? columns.OpenPrice.ColumnAutoArrangeWidth : columns.OpenPrice.ColumnWidth;
                CurrentPriceColumnWidth = Model.AutoArrange ? columns.CurrentPrice.ColumnAutoArrangeWidth : columns.CurrentPrice.ColumnWidth;
                GrossPLColumnWidth = Model.AutoArrange ? columns.GrossPL.ColumnAutoArrangeWidth : columns.GrossPL.ColumnWidth;
                MaxVisibleVolumeColumnWidth = Model.AutoArrange ? columns.MaxVisibleVolume.ColumnAutoArrangeWidth : columns.MaxVisibleVolume.ColumnWidth;
                ExpirationColumnWidth = Model.AutoArrange ? columns.Expiration.ColumnAutoArrangeWidth : columns.Expiration.ColumnWidth;
                CommissionColumnWidth = Model.AutoArrange ? columns.Commission.ColumnAutoArrangeWidth : columns.Commission.ColumnWidth;
                SwapColumnWidth = Model.AutoArrange ? columns.Swap.ColumnAutoArrangeWidth : columns.Swap.ColumnWidth;
                ProfitColumnWidth = Model.AutoArrange ? columns.Profit.ColumnAutoArrangeWidth : columns.Profit.ColumnWidth;
                CommentsColumnWidth = Model.AutoArrange ? columns.Comments.ColumnAutoArrangeWidth : columns.Comments.ColumnWidth;
            }
            finally
            {
                // Cleared in finally, so if reading a column throws, later user resizes are still
                // saved instead of being silently ignored.
                _isLoading = false;
            }
        }

        /// <summary>
        /// Writes all fourteen widths back as DataGridLength strings; for example, a 120-pixel
        /// width is stored as "120". It always targets Width, never the auto-arrange values,
        /// whatever AutoArrange is set to.
        /// </summary>
        protected override void SaveColumnsWidths()
        {
            // Returns early while loading (see _isLoading), so a load never writes back the values
            // it is reading.
            if (_isLoading) return;

            // Like loading, this does nothing unless Columns is a ToolboxNetTradeColumns, so
            // widths set on any other column type are kept only in the fields.
            if (Model.Columns is not ToolboxNetTradeColumns columns)
                return;

            columns.Order.Width = OrderColumnWidth.ToString();
            columns.OpenTime.Width = OpenTimeColumnWidth.ToString();
            columns.Type.Width = TypeColumnWidth.ToString();
            columns.Volume.Width = VolumeColumnWidth.ToString();
            columns.Symbol.Width = SymbolColumnWidth.ToString();
            columns.OpenPrice.Width = OpenPriceColumnWidth.ToString();
            columns.CurrentPrice.Width = CurrentPriceColumnWidth.ToString();
            columns.GrossPL.Width = GrossPLColumnWidth.ToString();
            columns.MaxVisibleVolume.Width = MaxVisibleVolumeColumnWidth.ToString();
            columns.Expiration.Width = ExpirationColumnWidth.ToString();
            columns.Commission.Width = CommissionColumnWidth.ToString();
            columns.Swap.Width = SwapColumnWidth.ToString();
            columns.Profit.Width = ProfitColumnWidth.ToString();
            columns.Comments.Width = CommentsColumnWidth.ToString();
        }

        /// <summary>
        /// The visibility toggles store their state directly in the model's column objects, with no
        /// local field. Changing one does not call SaveColumnsWidths.
        /// </summary>
        public bool ShowCommentsColumn
        {
            get
            {
                // Reports hidden (false) when the column set is not a ToolboxNetTradeColumns.
                if (Model.Columns is not ToolboxNetTradeColumns columns)
                    return false;

                return columns.Comments.IsVisible;
            }
            set
            {
                // With any other column type, the assignment is dropped and no change notification
                // is raised, so a bound checkbox falls back to false the next time it reads the
                // value.
                if (Model.Columns is not ToolboxNetTradeColumns columns)
                    return;

                columns.Comments.IsVisible = value;

                // Raised on every assignment, even when the value is unchanged, because unlike the
                // width setters there is no equality check here.
                RaisePropertyChanged(nameof(ShowCommentsColumn));
            }
        }

        public bool ShowProfitColumn
        {
            get
            {
                if (Model.Columns is not ToolboxNetTradeColumns columns)
                    return false;

                return columns.Profit.IsVisible;
            }
            set
            {
                if (Model.Columns is not ToolboxNetTradeColumns columns)
                    return;

                columns.Profit.IsVisible = value;

                RaisePropertyChanged(nameof(ShowProfitColumn));
            }
        }

        public bool ShowMaxVisibleVolumeColumn
        {
            get
            {
                if (Model.Columns is not ToolboxNetTradeColumns columns)
                    return false;

                return columns.MaxVisibleVolume.IsVisible;
            }
            set
            {
                if (Model.Columns is not ToolboxNetTradeColumns columns)
                    return;

                columns.MaxVisibleVolume.IsVisible = value;

                RaisePropertyChanged(nameof(ShowMaxVisibleVolumeColumn));
            }
        }

        /// <summary>
        /// The gross profit/loss column has both a width property and this visibility flag; the two
        /// are stored in different members of the same columns.GrossPL object.
        /// </summary>
        public bool ShowGrossPLColumn
        {
            get
            {
                if (Model.Columns is not ToolboxNetTradeColumns columns)
                    return false;

                return columns.GrossPL.IsVisible;
            }
            set
            {
                if (Model.Columns is not ToolboxNetTradeColumns columns)
                    return;

                columns.GrossPL.IsVisible = value;

                RaisePropertyChanged(nameof(ShowGrossPLColumn));
            }
        }

        public bool ShowCommissionColumn
        {
            get
            {
                if (Model.Columns is not ToolboxNetTradeColumns columns)
                    return false;

                return columns.Commission.IsVisible;
            }
            set
            {
                if (Model.Columns is not ToolboxNetTradeColumns columns)
                    return;

                columns.Commission.IsVisible = value;

                RaisePropertyChanged(nameof(ShowCommissionColumn));
            }
        }

        public bool ShowSwapColumn
        {
            get
            {
                if (Model.Columns is not ToolboxNetTradeColumns columns)
                    return false;

                return columns.Swap.IsVisible;
            }
            set
            {
                if (Model.Columns is not ToolboxNetTradeColumns columns)
                    return;

                columns.Swap.IsVisible = value;

                RaisePropertyChanged(nameof(ShowSwapColumn));
            }
        }

        /// <summary>
        /// The last toggle; it follows the same rules as ShowCommentsColumn. Hidden columns keep
        /// their widths, because SaveColumnsWidths still writes them.
        /// </summary>
        public bool ShowExpirationColumn
        {
            get
            {
                if (Model.Columns is not ToolboxNetTradeColumns columns)
                    return false;

                return columns.Expiration.IsVisible;
            }
            set
            {
                if (Model.Columns is not ToolboxNetTradeColumns columns)
                    return;

                columns.Expiration.IsVisible = value;

                RaisePropertyChanged(nameof(ShowExpirationColumn));
            }
        }
    }
}
