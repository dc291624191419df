/*
 * Holds the nineteen column widths and twelve column-visibility flags of the asset history grid in
 * bindable properties backed by the model's ToolboxAssetHistoryColumns. Widths move both ways:
 * LoadColumnWidths copies each column's auto-arrange or stored width into the properties, and any
 * width setter then calls SaveColumnsWidths to write every width back as text. The shared
 * _isLoading flag blocks saving while a load assigns the properties. Visibility flags bypass this
 * cache and use the column entries directly. With another column type in Model.Columns, loading,
 * saving and visibility changes do nothing and the flags read false.
 */
using System;

using System.Windows.Controls;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.Core.ViewModels
{
	public class ToolboxAssetHistoryConfigViewModel : BaseGridConfigViewModel<ToolboxAssetHistoryConfig>
	{
		public ToolboxAssetHistoryConfigViewModel(ToolboxAssetHistoryConfig model) : base(model)
		{
			// Runs after the base constructor has stored the model, so Model.Columns is readable
			// here; it fills the width properties once so the grid starts from the stored or
			// auto-arranged widths, and no save happens because _isLoading is set for the whole
			// load.
			LoadColumnWidths();
		}

		/// <summary>
		/// Cached widths bound to the grid; they keep default values until the constructor's load
		/// and reach the model only through SaveColumnsWidths.
		/// </summary>
		private DataGridLength _orderColumnWidth;
		private DataGridLength _actionIdColumnWidth;
		private DataGridLength _openTimeColumnWidth;
		private DataGridLength _typeColumnWidth;
		private DataGridLength _trxTypeColumnWidth;
		private DataGridLength _symbolColumnWidth;
		private DataGridLength _volumeRequestedColumnWidth;
		private DataGridLength _maxVisibleVolumeColumnWidth;
		private DataGridLength _rateRequestedColumnWidth;
		private DataGridLength _limitPriceColumnWidth;
		private DataGridLength _fillTimeColumnWidth;
		private DataGridLength _volumeFilledColumnWidth;
		private DataGridLength _rateFilledColumnWidth;
		private DataGridLength _remainingSizeColumnWidth;
		private DataGridLength _commissionColumnWidth;
		private DataGridLength _asset1ColumnWidth;
		private DataGridLength _asset2ColumnWidth;
		private DataGridLength _expirationTimeColumnWidth;
		private DataGridLength _commentsColumnWidth;

		/// <summary>
		/// All nineteen width properties follow this pattern: an equal value is ignored with no
		/// notification and no save; a new value is stored, announced, then every width is written
		/// to the model unless a load is in progress.
		/// </summary>
		public DataGridLength OrderColumnWidth
		{
			get { return _orderColumnWidth; }
			set
			{
				// DataGridLength equality compares the unit type as well as the value, so changing
				// 120 pixels to 120 star still counts as a new width.
				if (_orderColumnWidth == value) return;

				_orderColumnWidth = value;
				RaisePropertyChanged(nameof(OrderColumnWidth));
				// Saves all nineteen widths, not only this one, so after a user resize the model
				// mirrors the full set of cached values.
				SaveColumnsWidths();
			}
		}

		public DataGridLength ActionIdColumnWidth
		{
			get { return _actionIdColumnWidth; }
			set
			{
				if (_actionIdColumnWidth == value) return;

				_actionIdColumnWidth = value;
				RaisePropertyChanged(nameof(ActionIdColumnWidth));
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

		public DataGridLength TrxTypeColumnWidth
		{
			get { return _trxTypeColumnWidth; }
			set
			{
				if (_trxTypeColumnWidth == value) return;

				_trxTypeColumnWidth = value;
				RaisePropertyChanged(nameof(TrxTypeColumnWidth));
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

		public DataGridLength VolumeRequestedColumnWidth
		{
			get { return _volumeRequestedColumnWidth; }
			set
			{
				if (_volumeRequestedColumnWidth == value) return;

				_volumeRequestedColumnWidth = value;
				RaisePropertyChanged(nameof(VolumeRequestedColumnWidth));
				SaveColumnsWidths();
			}
		}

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

		public DataGridLength RateRequestedColumnWidth
		{
			get { return _rateRequestedColumnWidth; }
			set
			{
				if (_rateRequestedColumnWidth == value) return;

				_rateRequestedColumnWidth = value;
				RaisePropertyChanged(nameof(RateRequestedColumnWidth));
				SaveColumnsWidths();
			}
		}
		
		public DataGridLength LimitPriceColumnWidth
		{
			get { return _limitPriceColumnWidth; }
			set
			{
				if (_limitPriceColumnWidth == value) return;

				_limitPriceColumnWidth = value;
				RaisePropertyChanged(nameof(LimitPriceColumnWidth));
				SaveColumnsWidths();
			}
		}
		
		public DataGridLength FillTimeColumnWidth
		{
			get { return _fillTimeColumnWidth; }
			set
			{
				if (_fillTimeColumnWidth == value) return;

				_fillTimeColumnWidth = value;
				RaisePropertyChanged(nameof(FillTimeColumnWidth));
				SaveColumnsWidths();
			}
		}

		public DataGridLength VolumeFilledColumnWidth
		{
			get { return _volumeFilledColumnWidth; }
			set
			{
				if (_volumeFilledColumnWidth == value) return;

				_volumeFilledColumnWidth = value;
				RaisePropertyChanged(nameof(VolumeFilledColumnWidth));
				SaveColumnsWidths();
			}
		}

		public DataGridLength RateFilledColumnWidth
		{
			get { return _rateFilledColumnWidth; }
			set
			{
				if (_rateFilledColumnWidth == value) return;

				_rateFilledColumnWidth = value;
				RaisePropertyChanged(nameof(RateFilledColumnWidth));
				SaveColumnsWidths();
			}
		}

		public DataGridLength RemainingSizeColumnWidth
		{
			get { return _remainingSizeColumnWidth; }
			set
			{
				if (_remainingSizeColumnWidth == value) return;

				_remainingSizeColumnWidth = value;
				RaisePropertyChanged(nameof(RemainingSizeColumnWidth));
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

		public DataGridLength Asset1ColumnWidth
		{
			get { return _asset1ColumnWidth; }
			set
			{
				if (_asset1ColumnWidth == value) return;

				_asset1ColumnWidth = value;
				RaisePropertyChanged(nameof(Asset1ColumnWidth));
				SaveColumnsWidths();
			}
		}

		public DataGridLength Asset2ColumnWidth
		{
			get { return _asset2ColumnWidth; }
			set
			{
				if (_asset2ColumnWidth == value) return;

				_asset2ColumnWidth = value;
				RaisePropertyChanged(nameof(Asset2ColumnWidth));
				SaveColumnsWidths();
			}
		}
		
		public DataGridLength ExpirationTimeColumnWidth
		{
			get { return _expirationTimeColumnWidth; }
			set
			{
				if (_expirationTimeColumnWidth == value) return;

				_expirationTimeColumnWidth = value;
				RaisePropertyChanged(nameof(ExpirationTimeColumnWidth));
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
		/// Twelve visibility flags follow this pattern; Order, OpenTime, Type, TrxType, Symbol,
		/// VolumeRequested and RateRequested have no flag. The getter returns false when
		/// Model.Columns is not a ToolboxAssetHistoryColumns, and the setter then returns without a
		/// notification.
		/// </summary>
		public bool ShowActionIdColumn
		{
			get { return (Model.Columns as ToolboxAssetHistoryColumns)?.ActionIdSize.IsVisible ?? false; }
			set
			{
				if(!(Model.Columns is ToolboxAssetHistoryColumns columns)) return;

				// Written straight into the model with no equality check, so setting the same
				// value still raises PropertyChanged, and no width save is triggered.
				columns.ActionIdSize.IsVisible = value;
				RaisePropertyChanged(nameof(ShowActionIdColumn));
			}
		}

		public bool ShowMaxVisibleVolumeColumn
		{
			get { return (Model.Columns as ToolboxAssetHistoryColumns)?.MaxVisibleVolume.IsVisible ?? false; }
			set
			{
				if(!(Model.Columns is ToolboxAssetHistoryColumns columns)) return;

				columns.MaxVisibleVolume.IsVisible = value;
				RaisePropertyChanged(nameof(ShowMaxVisibleVolumeColumn));
			}
		}
		
		public bool ShowFillTimeColumn
		{
			get { return (Model.Columns as ToolboxAssetHistoryColumns)?.FillTime.IsVisible ?? false; }
			set
			{
				if(!(Model.Columns is ToolboxAssetHistoryColumns columns)) return;

				columns.FillTime.IsVisible = value;
				RaisePropertyChanged(nameof(ShowFillTimeColumn));
			}
		}
		
		public bool ShowVolumeFilledColumn
		{
			get { return (Model.Columns as ToolboxAssetHistoryColumns)?.VolumeFilled.IsVisible ?? false; }
			set
			{
				if(!(Model.Columns is ToolboxAssetHistoryColumns columns)) return;

				columns.VolumeFilled.IsVisible = value;
				RaisePropertyChanged(nameof(ShowVolumeFilledColumn));
			}
		}
		
		/// <summary>
		/// Maps to the RateXYFilled entry; likewise ShowRemainingVolumeColumn uses RemainingSize
		/// and ShowExpirationTimeColumn uses Expiration.
		/// </summary>
		public bool ShowRateFilledColumn
		{
			get { return (Model.Columns as ToolboxAssetHistoryColumns)?.RateXYFilled.IsVisible ?? false; }
			set
			{
				if(!(Model.Columns is ToolboxAssetHistoryColumns columns)) return;

				columns.RateXYFilled.IsVisible = value;
				RaisePropertyChanged(nameof(ShowRateFilledColumn));
			}
		}
		
		public bool ShowRemainingVolumeColumn
		{
			get { return (Model.Columns as ToolboxAssetHistoryColumns)?.RemainingSize.IsVisible ?? false; }
			set
			{
				if(!(Model.Columns is ToolboxAssetHistoryColumns columns)) return;

				columns.RemainingSize.IsVisible = value;
				RaisePropertyChanged(nameof(ShowRemainingVolumeColumn));
			}
		}
		
		public bool ShowCommissionColumn
		{
			get { return (Model.Columns as ToolboxAssetHistoryColumns)?.Commission.IsVisible ?? false; }
			set
			{
				if(!(Model.Columns is ToolboxAssetHistoryColumns columns)) return;

				columns.Commission.IsVisible = value;
				RaisePropertyChanged(nameof(ShowCommissionColumn));
			}
		}

		public bool ShowAsset1Column
		{
			get { return (Model.Columns as ToolboxAssetHistoryColumns)?.Asset1.IsVisible ?? false; }
			set
			{
				if(!(Model.Columns is ToolboxAssetHistoryColumns columns)) return;

				columns.Asset1.IsVisible = value;
				RaisePropertyChanged(nameof(ShowAsset1Column));
			}
		}
		
		public bool ShowAsset2Column
		{
			get { return (Model.Columns as ToolboxAssetHistoryColumns)?.Asset2.IsVisible ?? false; }
			set
			{
				if(!(Model.Columns is ToolboxAssetHistoryColumns columns)) return;

				columns.Asset2.IsVisible = value;
				RaisePropertyChanged(nameof(ShowAsset2Column));
			}
		}
		
		public bool ShowExpirationTimeColumn
		{
			get { return (Model.Columns as ToolboxAssetHistoryColumns)?.Expiration.IsVisible ?? false; }
			set
			{
				if(!(Model.Columns is ToolboxAssetHistoryColumns columns)) return;

				columns.Expiration.IsVisible = value;
				RaisePropertyChanged(nameof(ShowExpirationTimeColumn));
			}
		}

		public bool ShowCommentsColumn
		{
			get { return (Model.Columns as ToolboxAssetHistoryColumns)?.Comments.IsVisible ?? false; }
			set
			{
				if(!(Model.Columns is ToolboxAssetHistoryColumns columns)) return;

				columns.Comments.IsVisible = value;
				RaisePropertyChanged(nameof(ShowCommentsColumn));
			}
		}
		
		public bool ShowLimitPriceColumn
		{
			get { return (Model.Columns as ToolboxAssetHistoryColumns)?.LimitPrice.IsVisible ?? false; }
			set
			{
				if(!(Model.Columns is ToolboxAssetHistoryColumns columns)) return;

				columns.LimitPrice.IsVisible = value;
				RaisePropertyChanged(nameof(ShowLimitPriceColumn));
			}
		}

		/// <summary>
		/// True only while LoadColumnWidths assigns the width properties; each of those assignments
		/// calls SaveColumnsWidths, which checks this flag and returns early.
		/// </summary>
		private bool _isLoading;

		/// <summary>
		/// Called from the constructor and from the base AutoArrange setter after the model flag
		/// has changed, so AutoArrange here already reports the new mode.
		/// </summary>
		protected override void LoadColumnWidths()
		{
			// Without the concrete column set there is nothing to map, so the cached widths keep
			// their current values.
			if (!(Model.Columns is ToolboxAssetHistoryColumns columns)) return;

			try
			{
				// Without this, the first assignment below would call SaveColumnsWidths and write
				// the eighteen not-yet-loaded cached values into the model's Width entries in the
				// middle of the load.
				_isLoading = true;
				// Each line picks per column: with AutoArrange true, OrderColumnWidth takes
				// columns.Order.ColumnAutoArrangeWidth, otherwise columns.Order.ColumnWidth; a
				// value equal to the cached one leaves the property silent.
				OrderColumnWidth = AutoArrange ? columns.Order.ColumnAutoArrangeWidth : columns.Order.ColumnWidth;
				// Property and column names differ in places: ActionId reads ActionIdSize,
				// RateRequested and RateFilled read RateXYRequested and RateXYFilled, and
				// ExpirationTime reads Expiration.
				ActionIdColumnWidth = AutoArrange ? columns.ActionIdSize.ColumnAutoArrangeWidth : columns.ActionIdSize.ColumnWidth;
				OpenTimeColumnWidth = AutoArrange ? columns.OpenTime.ColumnAutoArrangeWidth : columns.OpenTime.ColumnWidth;
				TypeColumnWidth = AutoArrange ? columns.Type.ColumnAutoArrangeWidth : columns.Type.ColumnWidth;
				TrxTypeColumnWidth = AutoArrange ? columns.TrxType.ColumnAutoArrangeWidth : columns.TrxType.ColumnWidth;
				SymbolColumnWidth = AutoArrange ? columns.Symbol.ColumnAutoArrangeWidth : columns.Symbol.ColumnWidth;
				VolumeRequestedColumnWidth = AutoArrange ? columns.VolumeRequested.ColumnAutoArrangeWidth : columns.VolumeRequested.ColumnWidth;
				MaxVisibleVolumeColumnWidth = AutoArrange ? columns.MaxVisibleVolume.ColumnAutoArrangeWidth : columns.MaxVisibleVolume.ColumnWidth;
				RateRequestedColumnWidth = AutoArrange ? columns.RateXYRequested.ColumnAutoArrangeWidth : columns.RateXYRequested.ColumnWidth;
				LimitPriceColumnWidth = AutoArrange ? columns.LimitPrice.ColumnAutoArrangeWidth : columns.LimitPrice.ColumnWidth;
				FillTimeColumnWidth = AutoArrange ? columns.FillTime.ColumnAutoArrangeWidth : columns.FillTime.ColumnWidth;
				VolumeFilledColumnWidth = AutoArrange ? columns.VolumeFilled.ColumnAutoArrangeWidth : columns.VolumeFilled.ColumnWidth;
				RateFilledColumnWidth = AutoArrange ? columns.RateXYFilled.ColumnAutoArrangeWidth : columns.RateXYFilled.ColumnWidth;
				RemainingSizeColumnWidth = AutoArrange ? columns.RemainingSize.ColumnAutoArrangeWidth : columns.RemainingSize.ColumnWidth;
				CommissionColumnWidth = AutoArrange ? columns.Commission.ColumnAutoArrangeWidth : columns.Commission.ColumnWidth;
				Asset1ColumnWidth = AutoArrange ? columns.Asset1.ColumnAutoArrangeWidth : columns.Asset1.ColumnWidth;
				Asset2ColumnWidth = AutoArrange ? columns.Asset2.ColumnAutoArrangeWidth : columns.Asset2.ColumnWidth;
				ExpirationTimeColumnWidth = AutoArrange ? columns.Expiration.ColumnAutoArrangeWidth : columns.Expiration.ColumnWidth;
				CommentsColumnWidth = AutoArrange ? columns.Comments.ColumnAutoArrangeWidth : columns.Comments.ColumnWidth;
			}
			finally
			{
				// Cleared in finally so an exception while reading a column cannot leave saving
				// disabled for the life of the view model.
				_isLoading = false;
			}
		}
		
		/// <summary>
		/// Runs after any single width change and rewrites the Width of all nineteen columns from
		/// the cached properties, whatever the auto-arrange mode.
		/// </summary>
		protected override void SaveColumnsWidths()
		{
			// Skips the nineteen intermediate saves that LoadColumnWidths would otherwise trigger.
			if (_isLoading) return;

			// With another column type no width is written, and the cached values live only in the
			// view model.
			var columns = Model.Columns as ToolboxAssetHistoryColumns;
			if (columns == null) return;
			
			// DataGridLength.ToString gives the text form of the length: a 120-pixel width becomes
			// "120", a one-star width "*" and an automatic width "Auto".
			columns.Order.Width = OrderColumnWidth.ToString();
			columns.ActionIdSize.Width = ActionIdColumnWidth.ToString();
			columns.OpenTime.Width = OpenTimeColumnWidth.ToString();
			columns.Type.Width = TypeColumnWidth.ToString();
			columns.TrxType.Width = TrxTypeColumnWidth.ToString();
			columns.Symbol.Width = SymbolColumnWidth.ToString();
			columns.VolumeRequested.Width = VolumeRequestedColumnWidth.ToString();
			columns.MaxVisibleVolume.Width = MaxVisibleVolumeColumnWidth.ToString();
			columns.RateXYRequested.Width = RateRequestedColumnWidth.ToString();
			columns.LimitPrice.Width = LimitPriceColumnWidth.ToString();
			columns.FillTime.Width = FillTimeColumnWidth.ToString();
			columns.VolumeFilled.Width = VolumeFilledColumnWidth.ToString();
			columns.RateXYFilled.Width = RateFilledColumnWidth.ToString();
			columns.RemainingSize.Width = RemainingSizeColumnWidth.ToString();
			columns.Commission.Width = CommissionColumnWidth.ToString();
			columns.Asset1.Width = Asset1ColumnWidth.ToString();
			columns.Asset2.Width = Asset2ColumnWidth.ToString();
			columns.Expiration.Width = ExpirationTimeColumnWidth.ToString();
			columns.Comments.Width = CommentsColumnWidth.ToString();
		}
	}
}
