/*
 * Wraps a client asset record for display. It exposes the currency and three volume figures, each
 * passed through ToDecimalWithTrailingZeros with the precision fixed at construction, and can
 * write itself as one separated text row.
 */
using System.Text;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.PagesCollection.DailyAccountSnapshotsDialog
{
    public class CashAssetViewModel : ViewModelBase<ClientAssetInfo>
    {
        private readonly int _precision;

        public CashAssetViewModel(ClientAssetInfo model, int precision) : base(model)
        {
            _precision = precision;
        }

        public string Currency => Model.Currency;

        public decimal Balance => Model.Balance.ToDecimalWithTrailingZeros(_precision, true);

        public decimal LockedVolume => Model.LockedVolume.ToDecimalWithTrailingZeros(_precision, true);

        public decimal AvailableVolume => Model.AvailableVolume.ToDecimalWithTrailingZeros(_precision, true);

        /// <summary>
        /// Raises a change only for Currency so bound views re-read it; no value is changed here.
        /// </summary>
        public void UpdateAssetLogos()
        {
            RaisePropertyChanged(nameof(Currency));
        }

        /// <summary>
        /// Writes Currency, Balance, LockedVolume and AvailableVolume in that order with the
        /// separator only between them, so the row has no leading or trailing separator and no line
        /// ending.
        /// </summary>
        internal void AppendSelf(StringBuilder sb, string separator)
        {
            sb.Append(Currency)
                .Append(separator)
                .Append(Balance)
                .Append(separator)
                .Append(LockedVolume)
                .Append(separator)
                .Append(AvailableVolume);
        }
    }
}
