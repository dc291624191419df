/*
 * View models for the toolbox grid settings panels, each passing its settings model to
 * BaseGridConfigViewModel. The debug, cash trade, exposure and cash assets variants expose one
 * DataGridLength property per grid column. Their constructors call LoadColumnWidths, which takes
 * each width from the model's typed column set: the auto-arrange width when Model.AutoArrange is
 * true, the fixed width otherwise. An _isLoading flag stops those assignments from being written
 * back. After loading, a changed width raises change notification, and SaveColumnsWidths then
 * writes every width of that grid into the model as a string.
 */
using System.Windows.Controls;
using ZalraVo.Terminal.Common.Miscellaneous;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.Core.ViewModels
{
    /// <summary>
    /// Adds no members; all behaviour comes from the base class, with GridConfig as the model type.
    /// </summary>
    public class ToolboxGridConfigViewModel : BaseGridConfigViewModel<GridConfig>
    {
        public ToolboxGridConfigViewModel(GridConfig model)
            : base(model)
        {
        }
    }

    /// <summary>
    /// Only binds the base class to ToolboxDevExpressGridConfig; it has no column width handling of
    /// its own.
    /// </summary>
    public class ToolboxDevExpressGridConfigViewModel : BaseGridConfigViewModel<ToolboxDevExpressGridConfig>
    {
        public ToolboxDevExpressGridConfigViewModel(ToolboxDevExpressGridConfig model)
            : base(model)
        {
        }
    }

    /// <summary>
    /// Holds the four column widths of the debug grid: time, level, source and message.
    /// </summary>
    public class ToolboxDebugConfigViewModel : BaseGridConfigViewModel<ToolboxDebugConfig>
    {
        /// <summary>
        /// True only while LoadColumnWidths runs. Without it, the first loaded setter would call
        /// SaveColumnsWidths while the other columns still held their default value, and those
        /// defaults would be written into the model.
        /// </summary>
        private bool _isLoading;
        private DataGridLength _timeColumnWidth;
        private DataGridLength _levelColumnWidth;
        private DataGridLength _sourceColumnWidth;
        private DataGridLength _messageColumnWidth;

        public ToolboxDebugConfigViewModel(ToolboxDebugConfig model)
            : base(model)
        {
            // Runs after the base constructor has finished. If Model.Columns is not
            // ToolboxDebugColumns, all four widths keep their default value.
            LoadColumnWidths();
        }

        /// <summary>
        /// A real change raises notification and then saves all four widths, not just this one.
        /// Assigning an equal value does nothing.
        /// </summary>
        public DataGridLength TimeColumnWidth
        {
            get => _timeColumnWidth;
            set
            {
                // Skips both notification and the save when the grid reports the width it already
                // has.
                if (_timeColumnWidth == value)
                    return;

                _timeColumnWidth = value;
                RaisePropertyChanged(nameof(TimeColumnWidth));
                SaveColumnsWidths();
            }
        }

        /// <summary>
        /// Same pattern as TimeColumnWidth; a change here also rewrites the other three widths in
        /// the model.
        /// </summary>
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

        public DataGridLength SourceColumnWidth
        {
            get => _sourceColumnWidth;
            set
            {
                if (_sourceColumnWidth == value)
                    return;

                _sourceColumnWidth = value;
                RaisePropertyChanged(nameof(SourceColumnWidth));
                SaveColumnsWidths();
            }
        }

        /// <summary>
        /// The last of the four debug widths; any change saves the whole set.
        /// </summary>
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

        /// <summary>
        /// Picks each width from the debug columns according to Model.AutoArrange. For example,
        /// with AutoArrange false the time column gets columns.Time.ColumnWidth; with it true, it
        /// gets columns.Time.ColumnAutoArrangeWidth.
        /// </summary>
        protected override void LoadColumnWidths()
        {
            // The type pattern also fails for a null Columns, so a missing column set leaves the
            // widths untouched rather than throwing here.
            if (Model.Columns is not ToolboxDebugColumns columns)
                return;

            // The finally block resets the flag even if reading a column throws, so later user
            // edits are still saved.
            try
            {
                _isLoading = true;

                // Going through the setters also raises PropertyChanged, so a bound grid picks up
                // the loaded widths.
                TimeColumnWidth = Model.AutoArrange ? columns.Time.ColumnAutoArrangeWidth : columns.Time.ColumnWidth;
                LevelColumnWidth = Model.AutoArrange ? columns.Level.ColumnAutoArrangeWidth : columns.Level.ColumnWidth;
                SourceColumnWidth = Model.AutoArrange ? columns.Source.ColumnAutoArrangeWidth : columns.Source.ColumnWidth;
                MessageColumnWidth = Model.AutoArrange ? columns.Message.ColumnAutoArrangeWidth : columns.Message.ColumnWidth;
            }
            finally
            {
                _isLoading = false;
            }
        }

        /// <summary>
        /// Writes all four widths into the Width strings of the model columns. It does nothing
        /// while loading or when the column set has another type.
        /// </summary>
        protected override void SaveColumnsWidths()
        {
            if (_isLoading)
                return;

            if (Model.Columns is not ToolboxDebugColumns columns)
                return;

            // DataGridLength.ToString gives text such as "Auto", "120" for 120 pixels or "2*" for
            // a star width of 2. The result goes to Width, not to either field the loader reads.
            columns.Time.Width = TimeColumnWidth.ToString();
            columns.Level.Width = LevelColumnWidth.ToString();
            columns.Source.Width = SourceColumnWidth.ToString();
            columns.Message.Width = MessageColumnWidth.ToString();
        }
    }

    /// <summary>
    /// Holds twelve column widths for the cash trade grid, plus a visibility switch for the
    /// VolumeXVisible column.
    /// </summary>
    public class ToolboxCashTradeConfigViewModel : BaseGridConfigViewModel<ToolboxCashTradeConfig>
    {
        /// <summary>
        /// Guards SaveColumnsWidths during LoadColumnWidths, in the same way as the debug view
        /// model. Without it, the eleven columns not yet loaded would be saved with default widths.
        /// </summary>
        private bool _isLoading;
        private DataGridLength _orderColumnWidth;
        private DataGridLength _openTimeColumnWidth;
        private DataGridLength _typeColumnWidth;
        private DataGridLength _symbolColumnWidth;
        private DataGridLength _volumeXColumnWidth;
        /// <summary>
        /// Width of the VolumeXVisible column, whose visibility ShowVolumeXVisibleColumn controls
        /// separately.
        /// </summary>
        private DataGridLength _volumeXVisibleColumnWidth;
        private DataGridLength _volumeYColumnWidth;
        private DataGridLength _rateXYColumnWidth;
        private DataGridLength _commissionColumnWidth;
        private DataGridLength _lockedVolumeColumnWidth;
        private DataGridLength _expirationColumnWidth;
        private DataGridLength _commentsColumnWidth;

        public ToolboxCashTradeConfigViewModel(ToolboxCashTradeConfig model)
            : base(model)
        {
            // Loads all twelve widths. If Columns is not ToolboxCashTradeColumns, each one stays
            // at its default value.
            LoadColumnWidths();
        }

        /// <summary>
        /// Like every width property here, a real change notifies and then rewrites all twelve
        /// widths in the model.
        /// </summary>
        public DataGridLength OrderColumnWidth
        {
            get => _orderColumnWidth;
            set
            {
                // An equal value returns early, so re-layout passes that report the same width
                // cause no save.
                if (_orderColumnWidth == value)
                    return;

                _orderColumnWidth = value;
                RaisePropertyChanged(nameof(OrderColumnWidth));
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

        public DataGridLength VolumeXColumnWidth
        {
            get => _volumeXColumnWidth;
            set
            {
                if (_volumeXColumnWidth == value)
                    return;

                _volumeXColumnWidth = value;
                RaisePropertyChanged(nameof(VolumeXColumnWidth));
                SaveColumnsWidths();
            }
        }

        /// <summary>
        /// The width is stored even while the column is hidden, because SaveColumnsWidths writes
        /// every column regardless of IsVisible.
        /// </summary>
        public DataGridLength VolumeXVisibleColumnWidth
        {
            get => _volumeXVisibleColumnWidth;
            set
            {
                if (_volumeXVisibleColumnWidth == value)
                    return;

                _volumeXVisibleColumnWidth = value;
                RaisePropertyChanged(nameof(VolumeXVisibleColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength VolumeYColumnWidth
        {
            get => _volumeYColumnWidth;
            set
            {
                if (_volumeYColumnWidth == value)
                    return;

                _volumeYColumnWidth = value;
                RaisePropertyChanged(nameof(VolumeYColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength RateXYColumnWidth
        {
            get => _rateXYColumnWidth;
            set
            {
                if (_rateXYColumnWidth == value)
                    return;

                _rateXYColumnWidth = value;
                RaisePropertyChanged(nameof(RateXYColumnWidth));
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

        public DataGridLength LockedVolumeColumnWidth
        {
            get => _lockedVolumeColumnWidth;
            set
            {
                if (_lockedVolumeColumnWidth == value)
                    return;

                _lockedVolumeColumnWidth = value;
                RaisePropertyChanged(nameof(LockedVolumeColumnWidth));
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

        /// <summary>
        /// The last width in load and save order.
        /// </summary>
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

        /// <summary>
        /// Has no backing field; it reads and writes IsVisible on the model's VolumeXVisible column
        /// directly. Visibility is therefore stored without SaveColumnsWidths.
        /// </summary>
        public bool ShowVolumeXVisibleColumn
        {
            get
            {
                // A column set of another type, or null, reads as hidden.
                if (Model.Columns is not ToolboxCashTradeColumns columns)
                    return false;

                return columns.VolumeXVisible.IsVisible;
            }
            set
            {
                // With a mismatched column set the assignment is dropped and no notification is
                // raised.
                if (Model.Columns is not ToolboxCashTradeColumns columns)
                    return;

                // There is no equality check, so every assignment raises notification, even when
                // the value is unchanged.
                columns.VolumeXVisible.IsVisible = value;
                RaisePropertyChanged(nameof(ShowVolumeXVisibleColumn));
            }
        }

        /// <summary>
        /// Same selection rule as the debug grid, applied to twelve columns. For example, with
        /// AutoArrange true the order column gets columns.Order.ColumnAutoArrangeWidth.
        /// </summary>
        protected override void LoadColumnWidths()
        {
            if (Model.Columns is not ToolboxCashTradeColumns columns)
                return;

            try
            {
                // Set before the first setter runs, so none of the twelve assignments below saves
                // anything.
                _isLoading = true;

                OrderColumnWidth = Model.AutoArrange ? columns.Order.ColumnAutoArrangeWidth : columns.Order.ColumnWidth;
                OpenTimeColumnWidth = Model.AutoArrange ? columns.OpenTime.ColumnAutoArrangeWidth : columns.OpenTime.ColumnWidth;
                TypeColumnWidth = Model.AutoArrange ? columns.Type.ColumnAutoArrangeWidth : columns.Type.ColumnWidth;
                SymbolColumnWidth = Model.AutoArrange ? columns.Symbol.ColumnAutoArrangeWidth : columns.Symbol.ColumnWidth;
                VolumeXColumnWidth = Model.AutoArrange ? columns.VolumeX.ColumnAutoArrangeWidth : columns.VolumeX.ColumnWidth;
                VolumeXVisibleColumnWidth = Model.AutoArrange ? columns.VolumeXVisible.ColumnAutoArrangeWidth : columns.VolumeXVisible.ColumnWidth;
                VolumeYColumnWidth = Model.AutoArrange ? columns.VolumeY.ColumnAutoArrangeWidth : columns.VolumeY.ColumnWidth;
                RateXYColumnWidth = Model.AutoArrange ? columns.RateXY.ColumnAutoArrangeWidth : columns.RateXY.ColumnWidth;
                CommissionColumnWidth = Model.AutoArrange ? columns.Commission.ColumnAutoArrangeWidth : columns.Commission.ColumnWidth;
                LockedVolumeColumnWidth = Model.AutoArrange ? columns.LockedVolume.ColumnAutoArrangeWidth : columns.LockedVolume.ColumnWidth;
                ExpirationColumnWidth = Model.AutoArrange ? columns.Expiration.ColumnAutoArrangeWidth : columns.Expiration.ColumnWidth;
                CommentsColumnWidth = Model.AutoArrange ? columns.Comments.ColumnAutoArrangeWidth : columns.Comments.ColumnWidth;
            }
            finally
            {
                _isLoading = false;
            }
        }

        /// <summary>
        /// Rewrites all twelve Width strings whenever a single width changes after loading.
        /// </summary>
        protected override void SaveColumnsWidths()
        {
            if (_isLoading)
                return;

            if (Model.Columns is not ToolboxCashTradeColumns columns)
                return;

            columns.Order.Width = OrderColumnWidth.ToString();
            columns.OpenTime.Width = OpenTimeColumnWidth.ToString();
            columns.Type.Width = TypeColumnWidth.ToString();
            columns.Symbol.Width = SymbolColumnWidth.ToString();
            columns.VolumeX.Width = VolumeXColumnWidth.ToString();
            columns.VolumeXVisible.Width = VolumeXVisibleColumnWidth.ToString();
            columns.VolumeY.Width = VolumeYColumnWidth.ToString();
            columns.RateXY.Width = RateXYColumnWidth.ToString();
            columns.Commission.Width = CommissionColumnWidth.ToString();
            columns.LockedVolume.Width = LockedVolumeColumnWidth.ToString();
            columns.Expiration.Width = ExpirationColumnWidth.ToString();
            columns.Comments.Width = CommentsColumnWidth.ToString();
        }
    }

    /// <summary>
    /// Holds five column widths for the exposure grid, the long and short chart switches, and three
    /// boolean views of the pie chart display mode.
    /// </summary>
    public class ToolboxExposureConfigViewModel : BaseGridConfigViewModel<ToolboxExposureConfig>
    {
        /// <summary>
        /// String constants instead of nameof, so each must keep matching its property name for
        /// bindings to refresh.
        /// </summary>
        public const string ShowLongPositionsChartPropertyName = "ShowLongPositionsChart";
        public const string ShowShortPositionsChartPropertyName = "ShowShortPositionsChart";
        /// <summary>
        /// Raised by both chart setters, because ShowChart is computed and has no setter of its
        /// own.
        /// </summary>
        public const string ShowChartPropertyName = "ShowChart";

        private DataGridLength _assetsColumnWidth;
        private DataGridLength _volumeColumnWidth;
        private DataGridLength _rateColumnWidth;
        private DataGridLength _depositCurrencyColumnWidth;
        private DataGridLength _graphColumnWidth;
        /// <summary>
        /// Suppresses saving while LoadColumnWidths assigns the five widths.
        /// </summary>
        private bool _isLoading;

        public ToolboxExposureConfigViewModel(ToolboxExposureConfig model)
            : base(model)
        {
            LoadColumnWidths();
        }

        /// <summary>
        /// Stored directly in the model. Turning it on turns the short chart off, so the two
        /// setters never leave both flags true.
        /// </summary>
        public bool ShowLongPositionsChart
        {
            get => Model.ShowLongPositionsChart;
            set
            {
                // This early return also stops the two setters from calling each other endlessly.
                // For example, setting long to true calls the short setter with false; if short
                // was already false, that call returns here.
                if (Model.ShowLongPositionsChart == value)
                    return;

                Model.ShowLongPositionsChart = value;

                // Trace: with short true, setting long true stores long, then the short setter
                // stores false. That setter raises its own two notifications without cascading,
                // because its value is false, and then this setter raises its two.
                if (value)
                    ShowShortPositionsChart = false;

                RaisePropertyChanged(ShowLongPositionsChartPropertyName);
                RaisePropertyChanged(ShowChartPropertyName);
            }
        }

        /// <summary>
        /// Mirror of ShowLongPositionsChart: switching short on switches long off.
        /// </summary>
        public bool ShowShortPositionsChart
        {
            get => Model.ShowShortPositionsChart;
            set
            {
                if (Model.ShowShortPositionsChart == value)
                    return;

                Model.ShowShortPositionsChart = value;

                // Only a true value cascades, so switching a chart off never changes the other
                // switch.
                if (value)
                    ShowLongPositionsChart = false;

                RaisePropertyChanged(ShowShortPositionsChartPropertyName);
                RaisePropertyChanged(ShowChartPropertyName);
            }
        }

        /// <summary>
        /// True when either chart is on, for example long on and short off. It is refreshed only
        /// through ShowChartPropertyName.
        /// </summary>
        public bool ShowChart => Model.ShowShortPositionsChart || Model.ShowLongPositionsChart;

        public DataGridLength AssetsColumnWidth
        {
            get => _assetsColumnWidth;
            set
            {
                if (_assetsColumnWidth == value)
                    return;

                _assetsColumnWidth = value;
                RaisePropertyChanged(nameof(AssetsColumnWidth));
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

        public DataGridLength RateColumnWidth
        {
            get => _rateColumnWidth;
            set
            {
                if (_rateColumnWidth == value)
                    return;

                _rateColumnWidth = value;
                RaisePropertyChanged(nameof(RateColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength DepositCurrencyColumnWidth
        {
            get => _depositCurrencyColumnWidth;
            set
            {
                if (_depositCurrencyColumnWidth == value)
                    return;

                _depositCurrencyColumnWidth = value;
                RaisePropertyChanged(nameof(DepositCurrencyColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength GraphColumnWidth
        {
            get => _graphColumnWidth;
            set
            {
                if (_graphColumnWidth == value)
                    return;

                _graphColumnWidth = value;
                RaisePropertyChanged(nameof(GraphColumnWidth));
                SaveColumnsWidths();
            }
        }

        /// <summary>
        /// Assigns the five exposure widths, using the auto-arrange or fixed value of each column
        /// depending on Model.AutoArrange.
        /// </summary>
        protected override void LoadColumnWidths()
        {
            // A null Columns or one of another type ends loading here, and every width keeps its
            // default.
            if (Model.Columns is not ToolboxExposureColumns columns)
                return;

            try
            {
                _isLoading = true;

                AssetsColumnWidth = Model.AutoArrange ? columns.Assets.ColumnAutoArrangeWidth : columns.Assets.ColumnWidth;
                VolumeColumnWidth = Model.AutoArrange ? columns.Volume.ColumnAutoArrangeWidth : columns.Volume.ColumnWidth;
                RateColumnWidth = Model.AutoArrange ? columns.Rate.ColumnAutoArrangeWidth : columns.Rate.ColumnWidth;
                DepositCurrencyColumnWidth = Model.AutoArrange ? columns.DepositCurrency.ColumnAutoArrangeWidth : columns.DepositCurrency.ColumnWidth;
                GraphColumnWidth = Model.AutoArrange ? columns.Graph.ColumnAutoArrangeWidth : columns.Graph.ColumnWidth;
            }
            finally
            {
                _isLoading = false;
            }
        }

        /// <summary>
        /// Writes all five widths back as strings into the Width of each model column. It does
        /// nothing while loading or when the column set has another type.
        /// </summary>
        protected override void SaveColumnsWidths()
        {
            if (_isLoading)
                return;

            if (Model.Columns is not ToolboxExposureColumns columns)
                return;

            columns.Assets.Width = AssetsColumnWidth.ToString();
            columns.Volume.Width = VolumeColumnWidth.ToString();
            columns.Rate.Width = RateColumnWidth.ToString();
            columns.DepositCurrency.Width = DepositCurrencyColumnWidth.ToString();
            columns.Graph.Width = GraphColumnWidth.ToString();
        }

        /// <summary>
        /// Each of the three mode properties reads true only for its own PieChartDisplayMode value.
        /// Any assignment stores that mode in the model, whatever bool is passed.
        /// </summary>
        public bool PieChartTotalMode
        {
            get => Model.PieChartDisplayMode == PieChartDisplayMode.Total;
            // No notification is raised, so the other two mode properties are not refreshed by
            // this assignment.
            set => Model.PieChartDisplayMode = PieChartDisplayMode.Total;
        }

        /// <summary>
        /// Same pattern as PieChartTotalMode, for the Locked mode.
        /// </summary>
        public bool PieChartLockedMode
        {
            get => Model.PieChartDisplayMode == PieChartDisplayMode.Locked;
            set => Model.PieChartDisplayMode = PieChartDisplayMode.Locked;
        }

        /// <summary>
        /// Same pattern as PieChartTotalMode, for the Available mode.
        /// </summary>
        public bool PieChartAvailableMode
        {
            get => Model.PieChartDisplayMode == PieChartDisplayMode.Available;
            set => Model.PieChartDisplayMode = PieChartDisplayMode.Available;
        }
    }

    /// <summary>
    /// Holds seven column widths for the cash assets grid, plus a chart flag that is always on.
    /// </summary>
    public class ToolboxCashAssetsConfigViewModel : BaseGridConfigViewModel<ToolboxCashAssetsConfig>
    {
        /// <summary>
        /// Name passed when raising notification for ShowChart. It must match the property, because
        /// it is a literal rather than nameof.
        /// </summary>
        public const string ShowChartPropertyName = "ShowChart";

        private DataGridLength _currencyColumnWidth;
        private DataGridLength _cashVolumeColumnWidth;
        private DataGridLength _lockedVolumeColumnWidth;
        private DataGridLength _availableVolumeColumnWidth;
        private DataGridLength _cashRateColumnWidth;
        private DataGridLength _assetInCurrencyColumnWidth;
        private DataGridLength _graphColumnWidth;
        /// <summary>
        /// Keeps SaveColumnsWidths from running while LoadColumnWidths assigns the seven widths one
        /// by one.
        /// </summary>
        private bool _isLoading;

        public ToolboxCashAssetsConfigViewModel(ToolboxCashAssetsConfig model)
            : base(model)
        {
            // Widths stay at their defaults if the model's columns are not
            // ToolboxCashAssetsColumns.
            LoadColumnWidths();
        }

        /// <summary>
        /// Constant true, so it never needs change notification; unlike the exposure view model,
        /// there is no switch behind it.
        /// </summary>
        public bool ShowChart => true;

        /// <summary>
        /// A change raises notification and then stores all seven widths. An equal value is
        /// ignored.
        /// </summary>
        public DataGridLength CurrencyColumnWidth
        {
            get => _currencyColumnWidth;
            set
            {
                if (_currencyColumnWidth == value)
                    return;

                _currencyColumnWidth = value;
                RaisePropertyChanged(nameof(CurrencyColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength CashVolumeColumnWidth
        {
            get => _cashVolumeColumnWidth;
            set
            {
                if (_cashVolumeColumnWidth == value)
                    return;

                _cashVolumeColumnWidth = value;
                RaisePropertyChanged(nameof(CashVolumeColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength LockedVolumeColumnWidth
        {
            get => _lockedVolumeColumnWidth;
            set
            {
                if (_lockedVolumeColumnWidth == value)
                    return;

                _lockedVolumeColumnWidth = value;
                RaisePropertyChanged(nameof(LockedVolumeColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength AvailableVolumeColumnWidth
        {
            get => _availableVolumeColumnWidth;
            set
            {
                if (_availableVolumeColumnWidth == value)
                    return;

                _availableVolumeColumnWidth = value;
                RaisePropertyChanged(nameof(AvailableVolumeColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength CashRateColumnWidth
        {
            get => _cashRateColumnWidth;
            set
            {
                if (_cashRateColumnWidth == value)
                    return;

                _cashRateColumnWidth = value;
                RaisePropertyChanged(nameof(CashRateColumnWidth));
                SaveColumnsWidths();
            }
        }

        public DataGridLength AssetInCurrencyColumnWidth
        {
            get => _assetInCurrencyColumnWidth;
            set
            {
                if (_assetInCurrencyColumnWidth == value)
                    return;

                _assetInCurrencyColumnWidth = value;
                RaisePropertyChanged(nameof(AssetInCurrencyColumnWidth));
                SaveColumnsWidths();
            }
        }

        /// <summary>
        /// The last width in load and save order.
        /// </summary>
        public DataGridLength GraphColumnWidth
        {
            get => _graphColumnWidth;
            set
            {
                if (_graphColumnWidth == value)
                    return;

                _graphColumnWidth = value;
                RaisePropertyChanged(nameof(GraphColumnWidth));
                SaveColumnsWidths();
            }
        }

        /// <summary>
        /// Same selection rule as the other grids. For example, with AutoArrange false the currency
        /// column gets columns.Currency.ColumnWidth.
        /// </summary>
        protected override void LoadColumnWidths()
        {
            if (Model.Columns is not ToolboxCashAssetsColumns columns)
                return;

            try
            {
                // Set first, so that none of the seven setter calls below writes into the model.
                _isLoading = true;

                CurrencyColumnWidth = Model.AutoArrange ? columns.Currency.ColumnAutoArrangeWidth : columns.Currency.ColumnWidth;
                CashVolumeColumnWidth = Model.AutoArrange ? columns.CashVolume.ColumnAutoArrangeWidth : columns.CashVolume.ColumnWidth;
                LockedVolumeColumnWidth = Model.AutoArrange ? columns.LockedVolume.ColumnAutoArrangeWidth : columns.LockedVolume.ColumnWidth;
                AvailableVolumeColumnWidth = Model.AutoArrange ? columns.AvailableVolume.ColumnAutoArrangeWidth : columns.AvailableVolume.ColumnWidth;
                CashRateColumnWidth = Model.AutoArrange ? columns.CashRate.ColumnAutoArrangeWidth : columns.CashRate.ColumnWidth;
                AssetInCurrencyColumnWidth = Model.AutoArrange ? columns.AssetInCurrency.ColumnAutoArrangeWidth : columns.AssetInCurrency.ColumnWidth;
                GraphColumnWidth = Model.AutoArrange ? columns.Graph.ColumnAutoArrangeWidth : columns.Graph.ColumnWidth;
            }
            finally
            {
                _isLoading = false;
            }
        }

        /// <summary>
        /// Writes all seven widths as strings into the model columns. It does nothing during
        /// loading or for a column set of another type.
        /// </summary>
        protected override void SaveColumnsWidths()
        {
            if (_isLoading)
                return;

            if (Model.Columns is not ToolboxCashAssetsColumns columns)
                return;

            // Each assignment stores text produced by DataGridLength.ToString, for example "Auto"
            // or "80".
            columns.Currency.Width = CurrencyColumnWidth.ToString();
            columns.CashVolume.Width = CashVolumeColumnWidth.ToString();
            columns.LockedVolume.Width = LockedVolumeColumnWidth.ToString();
            columns.AvailableVolume.Width = AvailableVolumeColumnWidth.ToString();
            columns.CashRate.Width = CashRateColumnWidth.ToString();
            columns.AssetInCurrency.Width = AssetInCurrencyColumnWidth.ToString();
            columns.Graph.Width = GraphColumnWidth.ToString();
        }
    }
}
