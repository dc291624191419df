using System;
using System.ComponentModel;
using System.Globalization;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.Core.ViewModels;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.PagesCollection.DailyAccountSnapshotsDialog
{
    /// <summary>
    /// Wraps one daily snapshot of a gross account: the account figures padded to the deposit
    /// currency precision, and one row per position held at the snapshot.
    /// </summary>
    public class GrossDailySnapshotViewModel : ViewModelBase<DailyAccountSnapshot>
    {
        private readonly int _precision;
        private readonly BindingList<NetPositionViewModel> _positions = new BindingList<NetPositionViewModel>();

        public GrossDailySnapshotViewModel(DailyAccountSnapshot model, int depoCurrencyPrecision)
            : base(model)
        {
            _precision = depoCurrencyPrecision;

            if (model.Positions != null)
            {
                foreach (var position in model.Positions)
                    _positions.Add(new NetPositionViewModel(position));
            }
        }

        public BindingList<NetPositionViewModel> Positions => _positions;

        public DateTime Timestamp => Model.Timestamp;

        public decimal Balance => Model.Balance.ToDecimalWithTrailingZeros(_precision, true);

        public string BalanceCurrency => Model.BalanceCurrency;

        public decimal Profit => Model.Profit.ToDecimalWithTrailingZeros(_precision, true);

        public decimal TotalCommission => Model.TotalCommission.ToDecimalWithTrailingZeros(_precision, true);

        public decimal? Rebate => Model.Rebate?.ToDecimalWithTrailingZeros(_precision, true);

        public decimal Swap => Model.Swap.ToDecimalWithTrailingZeros(_precision, true);

        public decimal TotalProfitLoss => Model.TotalProfitLoss.ToDecimalWithTrailingZeros(_precision, true);

        public decimal Equity => Model.Equity.ToDecimalWithTrailingZeros(_precision, true);

        public decimal Margin => Model.Margin.ToDecimalWithTrailingZeros(_precision, true);

        public double MarginLevel => Model.MarginLevel;

        /// <summary>
        /// Shown as the account state shows it: the ratio as a percentage floored to two places,
        /// 12.34567 as "1234.56"; an infinite level (no margin) is empty.
        /// </summary>
        public string MarginLevelAsString => double.IsInfinity(Model.MarginLevel)
            ? string.Empty
            : ((double)RoundingTools.Floor((decimal)(Model.MarginLevel * 100), 2)).ToString("F2", CultureInfo.InvariantCulture);

        /// <summary>
        /// The positions show their volumes in lots or in units, whichever the settings now ask.
        /// </summary>
        public void UpdateLotsQty()
        {
            foreach (var position in _positions)
                position.UpdateVolumeFields();
        }

        /// <summary>
        /// Only the balance currency is raised, so bindings that draw its logo refresh.
        /// </summary>
        public void UpdateAssetLogos()
        {
            RaisePropertyChanged(nameof(BalanceCurrency));
        }
    }

    /// <summary>
    /// A net account's snapshot shows the same figures, its positions netted per symbol.
    /// </summary>
    public class NetDailySnapshotViewModel : GrossDailySnapshotViewModel
    {
        public NetDailySnapshotViewModel(DailyAccountSnapshot model, int depoCurrencyPrecision)
            : base(model, depoCurrencyPrecision)
        {
        }
    }
}
