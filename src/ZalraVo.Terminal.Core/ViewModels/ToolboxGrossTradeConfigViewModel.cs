/*
 * Keeps the gross trade grid's column widths, and the visibility of seven of its columns, in step
 * with a ToolboxGrossTradeConfig. On construction, widths are read from the model's column entries
 * into sixteen backing fields. For each column, the model's AutoArrange flag chooses between the
 * auto-arrange width and the stored width. After loading, any width setter that receives a
 * different value raises a change notification and writes all sixteen widths back as strings into
 * the entries' Width. The shared _isLoading flag stops that write-back while loading. The
 * Show…Column properties have no fields and read and write IsVisible on the model directly.
 */
using System.Windows.Controls;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.Core.ViewModels
{
    public class ToolboxGrossTradeConfigViewModel : BaseGridConfigViewModel<ToolboxGrossTradeConfig>
    {
        /// <summary>
        /// True only inside LoadColumnWidths' try block. SaveColumnsWidths checks it so the setters
        /// that loading goes through do not write back into the model.
        /// </summary>
        private bool _isLoading;
        /// <summary>
        /// One field per column. Each stays at default(DataGridLength) until LoadColumnWidths
        /// assigns it, and keeps that value if Model.Columns is not a ToolboxGrossTradeColumns.
        /// </summary>
        private DataGridLength _orderColumnWidth;
        private DataGridLength _openTimeColumnWidth;
        private DataGridLength _typeColumnWidth;
        private DataGridLength _volumeColumnWidth;
        private DataGridLength _maxVisibleVolumeColumnWidth;
        private DataGridLength _symbolColumnWidth;
        private DataGridLength _openPriceColumnWidth;
        private DataGridLength _stopLossColumnWidth;
        private DataGridLength _takeProfitColumnWidth;
        private DataGridLength _currentPriceColumnWidth;
        private DataGridLength _grossPLColumnWidth;
        private DataGridLength _commissionColumnWidth;
        private DataGridLength _swapColumnWidth;
        private DataGridLength _profitColumnWidth;
        private DataGridLength _expirationColumnWidth;
        private DataGridLength _commentsColumnWidth;

        #region Constructor

        public ToolboxGrossTradeConfigViewModel(ToolboxGrossTradeConfig model) : base(model)
        {
            // Runs after the base constructor, on the Model it received, and fills every width
            // field through its setter while saving is suppressed.
            LoadColumnWidths();
        }

        #endregion

        #region Column width properties

        /// <summary>
        /// Every width property follows the same pattern: compare, store, notify, then save all
        /// columns.
        /// </summary>
        public DataGridLength OrderColumnWidth
        {
            get => _orderColumnWidth;
            set
            {
                // DataGridLength equality compares both the number and the unit type, so 100
                // pixels and 100 star differ. An equal value returns before any notification or
                // save.
                if (_orderColumnWidth == value)
                    return;
                _orderColumnWidth = value;
                RaisePropertyChanged(nameof(OrderColumnWidth));
                // Writes every column's width, not only this one, because SaveColumnsWidths has no
                // per-column form.
                SaveColumnsWidths();
            }
        }

        public DataGridLength OpenTimeColumnWidth
        {
            get => _openTimeColumnWidth;
            set
            {
                if (_openTimeColumnWidth == value)
                    return;
                _openTimeColumnWidth = value;
                RaisePropertyChanged(nameof(OpenTimeColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength TypeColumnWidth
        {
            get => _typeColumnWidth;
            set
            {
                if (_typeColumnWidth == value)
                    return;
                _typeColumnWidth = value;
                RaisePropertyChanged(nameof(TypeColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength VolumeColumnWidth
        {
            get => _volumeColumnWidth;
            set
            {
                if (_volumeColumnWidth == value)
                    return;
                _volumeColumnWidth = value;
                RaisePropertyChanged(nameof(VolumeColumnWidth));
                SaveColumnsWidths();
            }
        }

        /// <summary>
        /// Also has a ShowMaxVisibleVolumeColumn toggle below. Its width is loaded and saved
        /// whether or not the column is visible.
        /// </summary>
        public DataGridLength MaxVisibleVolumeColumnWidth
        {
            get => _maxVisibleVolumeColumnWidth;
            set
            {
                if (_maxVisibleVolumeColumnWidth == value)
                    return;
                _maxVisibleVolumeColumnWidth = value;
                RaisePropertyChanged(nameof(MaxVisibleVolumeColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength SymbolColumnWidth
        {
            get => _symbolColumnWidth;
            set
            {
                if (_symbolColumnWidth == value)
                    return;
                _symbolColumnWidth = value;
                RaisePropertyChanged(nameof(SymbolColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength OpenPriceColumnWidth
        {
            get => _openPriceColumnWidth;
            set
            {
                if (_openPriceColumnWidth == value)
                    return;
                _openPriceColumnWidth = value;
                RaisePropertyChanged(nameof(OpenPriceColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength StopLossColumnWidth
        {
            get => _stopLossColumnWidth;
            set
            {
                if (_stopLossColumnWidth == value)
                    return;
                _stopLossColumnWidth = value;
                RaisePropertyChanged(nameof(StopLossColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength TakeProfitColumnWidth
        {
            get => _takeProfitColumnWidth;
            set
            {
                if (_takeProfitColumnWidth == value)
                    return;
                _takeProfitColumnWidth = value;
                RaisePropertyChanged(nameof(TakeProfitColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength CurrentPriceColumnWidth
        {
            get => _currentPriceColumnWidth;
            set
            {
                if (_currentPriceColumnWidth == value)
                    return;
                _currentPriceColumnWidth = value;
                RaisePropertyChanged(nameof(CurrentPriceColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength GrossPLColumnWidth
        {
            get => _grossPLColumnWidth;
            set
            {
                if (_grossPLColumnWidth == value)
                    return;
                _grossPLColumnWidth = value;
                RaisePropertyChanged(nameof(GrossPLColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength CommissionColumnWidth
        {
            get => _commissionColumnWidth;
            set
            {
                if (_commissionColumnWidth == value)
                    return;
                _commissionColumnWidth = value;
                RaisePropertyChanged(nameof(CommissionColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength SwapColumnWidth
        {
            get => _swapColumnWidth;
            set
            {
                if (_swapColumnWidth == value)
                    return;
                _swapColumnWidth = value;
                RaisePropertyChanged(nameof(SwapColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength ProfitColumnWidth
        {
            get => _profitColumnWidth;
            set
            {
                if (_profitColumnWidth == value)
                    return;
                _profitColumnWidth = value;
                RaisePropertyChanged(nameof(ProfitColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength ExpirationColumnWidth
        {
            get => _expirationColumnWidth;
            set
            {
                if (_expirationColumnWidth == value)
                    return;
                _expirationColumnWidth = value;
                RaisePropertyChanged(nameof(ExpirationColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength CommentsColumnWidth
        {
            get => _commentsColumnWidth;
            set
            {
                if (_commentsColumnWidth == value)
                    return;
                _commentsColumnWidth = value;
                RaisePropertyChanged(nameof(CommentsColumnWidth));
                SaveColumnsWidths();
            }
        }

        #endregion

        /// <summary>
        /// Reads each column's width from the model's typed column set and pushes it through the
        /// matching property setter, so bindings get change notifications.
        /// </summary>
        protected override void LoadColumnWidths()
        {
            // The pattern also fails when Columns is null. Loading is then skipped and the fields
            // keep their current values.
            if (Model.Columns is not ToolboxGrossTradeColumns columns)
                return;
            try
            {
                // Must be set before the first setter runs. Otherwise setting OrderColumnWidth
                // would call SaveColumnsWidths and overwrite the other fifteen entries' Width with
                // fields that are not loaded yet.
                _isLoading = true;
                // AutoArrange is read again for each column. With it true, Order takes
                // columns.Order.ColumnAutoArrangeWidth; with it false, columns.Order.ColumnWidth.
                OrderColumnWidth = Model.AutoArrange ? columns.Order.ColumnAutoArrangeWidth : columns.Order.ColumnWidth;
                OpenTimeColumnWidth = Model.AutoArrange ? columns.OpenTime.ColumnAutoArrangeWidth : columns.OpenTime.ColumnWidth;
                TypeColumnWidth = Model.AutoArrange ? columns.Type.ColumnAutoArrangeWidth : columns.Type.ColumnWidth;
                VolumeColumnWidth = Model.AutoArrange ? columns.Volume.ColumnAutoArrangeWidth : columns.Volume.ColumnWidth;
                MaxVisibleVolumeColumnWidth = Model.AutoArrange ? columns.MaxVisibleVolume.ColumnAutoArrangeWidth : columns.MaxVisibleVolume.ColumnWidth;
                SymbolColumnWidth = Model.AutoArrange ? columns.Symbol.ColumnAutoArrangeWidth : columns.Symbol.ColumnWidth;
                OpenPriceColumnWidth = Model.AutoArrange ? columns.OpenPrice.ColumnAutoArrangeWidth : columns.OpenPrice.ColumnWidth;
                StopLossColumnWidth = Model.AutoArrange ? columns.StopLoss.ColumnAutoArrangeWidth : columns.StopLoss.ColumnWidth;
                TakeProfitColumnWidth = Model.AutoArrange ? columns.TakeProfit.ColumnAutoArrangeWidth : columns.TakeProfit.ColumnWidth;
                CurrentPriceColumnWidth = Model.AutoArrange ? columns.CurrentPrice.ColumnAutoArrangeWidth : columns.CurrentPrice.ColumnWidth;
                GrossPLColumnWidth = Model.AutoArrange ? columns.GrossPL.ColumnAutoArrangeWidth : columns.GrossPL.ColumnWidth;
                CommissionColumnWidth = Model.AutoArrange ? columns.Commission.ColumnAutoArrangeWidth : columns.Commission.ColumnWidth;
                SwapColumnWidth = Model.AutoArrange ? columns.Swap.ColumnAutoArrangeWidth : columns.Swap.ColumnWidth;
                ProfitColumnWidth = Model.AutoArrange ? columns.Profit.ColumnAutoArrangeWidth : columns.Profit.ColumnWidth;
                ExpirationColumnWidth = Model.AutoArrange ? columns.Expiration.ColumnAutoArrangeWidth : columns.Expiration.ColumnWidth;
                CommentsColumnWidth = Model.AutoArrange ? columns.Comments.ColumnAutoArrangeWidth : columns.Comments.ColumnWidth;
            }
            finally
            {
                // Cleared in finally so that, if reading a column entry throws part way, later
                // width changes are still saved.
                _isLoading = false;
            }
        }

        /// <summary>
        /// Copies all sixteen width fields into the model's column entries as strings, whichever
        /// property triggered the call.
        /// </summary>
        protected override void SaveColumnsWidths()
        {
            // Set only during LoadColumnWidths, where the fields are partly filled and writing
            // them back would overwrite stored widths.
            if (_isLoading)
                return;
            if (Model.Columns is not ToolboxGrossTradeColumns columns)
                return;
            // Only Width is written, never ColumnAutoArrangeWidth, even when AutoArrange is on.
            // DataGridLength.ToString gives forms such as "120" for pixels, "Auto" or "2*".
            columns.Order.Width = OrderColumnWidth.ToString();
            columns.OpenTime.Width = OpenTimeColumnWidth.ToString();
            columns.Type.Width = TypeColumnWidth.ToString();
            columns.Volume.Width = VolumeColumnWidth.ToString();
            columns.MaxVisibleVolume.Width = MaxVisibleVolumeColumnWidth.ToString();
            columns.Symbol.Width = SymbolColumnWidth.ToString();
            columns.OpenPrice.Width = OpenPriceColumnWidth.ToString();
            columns.StopLoss.Width = StopLossColumnWidth.ToString();
            columns.TakeProfit.Width = TakeProfitColumnWidth.ToString();
            columns.CurrentPrice.Width = CurrentPriceColumnWidth.ToString();
            columns.GrossPL.Width = GrossPLColumnWidth.ToString();
            columns.Commission.Width = CommissionColumnWidth.ToString();
            columns.Swap.Width = SwapColumnWidth.ToString();
            columns.Profit.Width = ProfitColumnWidth.ToString();
            columns.Expiration.Width = ExpirationColumnWidth.ToString();
            columns.Comments.Width = CommentsColumnWidth.ToString();
        }

        /// <summary>
        /// The visibility toggles keep no field. The getter returns false when the column set is
        /// missing or of another type. The setter has no equality check, so it notifies on every
        /// assignment, and it does not call SaveColumnsWidths.
        /// </summary>
        public bool ShowCommentsColumn
        {
            get => Model.Columns is ToolboxGrossTradeColumns columns ? columns.Comments.IsVisible : false;
            set
            {
                if (Model.Columns is not ToolboxGrossTradeColumns columns)
                    return;
                columns.Comments.IsVisible = value;
                RaisePropertyChanged(nameof(ShowCommentsColumn));
            }
        }

        /// <summary>
        /// Same pattern as ShowCommentsColumn, applied to the Profit column entry.
        /// </summary>
        public bool ShowProfitColumn
        {
            get => Model.Columns is ToolboxGrossTradeColumns columns ? columns.Profit.IsVisible : false;
            set
            {
                if (Model.Columns is not ToolboxGrossTradeColumns columns)
                    return;
                columns.Profit.IsVisible = value;
                RaisePropertyChanged(nameof(ShowProfitColumn));
            }
        }

        public bool ShowMaxVisibleVolumeColumn
        {
            get => Model.Columns is ToolboxGrossTradeColumns columns ? columns.MaxVisibleVolume.IsVisible : false;
            set
            {
                if (Model.Columns is not ToolboxGrossTradeColumns columns)
                    return;
                columns.MaxVisibleVolume.IsVisible = value;
                RaisePropertyChanged(nameof(ShowMaxVisibleVolumeColumn));
            }
        }

        public bool ShowGrossPLColumn
        {
            get => Model.Columns is ToolboxGrossTradeColumns columns ? columns.GrossPL.IsVisible : false;
            set
            {
                if (Model.Columns is not ToolboxGrossTradeColumns columns)
                    return;
                columns.GrossPL.IsVisible = value;
                RaisePropertyChanged(nameof(ShowGrossPLColumn));
            }
        }

        public bool ShowCommissionColumn
        {
            get => Model.Columns is ToolboxGrossTradeColumns columns ? columns.Commission.IsVisible : false;
            set
            {
                if (Model.Columns is not ToolboxGrossTradeColumns columns)
                    return;
                columns.Commission.IsVisible = value;
                RaisePropertyChanged(nameof(ShowCommissionColumn));
            }
        }

        public bool ShowSwapColumn
        {
            get => Model.Columns is ToolboxGrossTradeColumns columns ? columns.Swap.IsVisible : false;
            set
            {
                if (Model.Columns is not ToolboxGrossTradeColumns columns)
                    return;
                columns.Swap.IsVisible = value;
                RaisePropertyChanged(nameof(ShowSwapColumn));
            }
        }

        /// <summary>
        /// Last of the seven toggles. The other nine columns have no visibility property here.
        /// </summary>
        public bool ShowExpirationColumn
        {
            get => Model.Columns is ToolboxGrossTradeColumns columns ? columns.Expiration.IsVisible : false;
            set
            {
                if (Model.Columns is not ToolboxGrossTradeColumns columns)
                    return;
                columns.Expiration.IsVisible = value;
                RaisePropertyChanged(nameof(ShowExpirationColumn));
            }
        }
    }
}
