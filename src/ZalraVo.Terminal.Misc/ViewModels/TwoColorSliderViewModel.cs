using System.Windows;

namespace ZalraVo.Terminal.Misc.ViewModels
{
    /// <summary>
    /// The buyers/sellers bar of a symbol's sentiment. Buyers is a fraction in 0..1; null means no
    /// data, shown as "-" on both sides over an even grey bar.
    /// </summary>
    public class TwoColorSliderViewModel : ViewModelBase
    {
        private double? _buyers;

        public string BuyersValueStr => _buyers.HasValue ? _buyers.Value.ToString("P0") : "-";

        /// <summary>
        /// Sellers are the complement of buyers, so 0.63 shows as 63% and 37%.
        /// </summary>
        public string SellersValueStr => _buyers.HasValue ? (1 - _buyers.Value).ToString("P0") : "-";

        /// <summary>
        /// Star weights in whole percent, so the two columns always sum to 100.
        /// </summary>
        public GridLength BuyersSliderWidth => new GridLength(_buyers.HasValue ? (int)(_buyers.Value * 100) : 1, GridUnitType.Star);

        public GridLength SellersSliderWidth => new GridLength(_buyers.HasValue ? 100 - (int)(_buyers.Value * 100) : 1, GridUnitType.Star);

        public bool IsDataAvailable => _buyers.HasValue;

        public void UpdateValues(double? buyers)
        {
            _buyers = buyers;
            RaisePropertyChanged(nameof(BuyersValueStr));
            RaisePropertyChanged(nameof(SellersValueStr));
            RaisePropertyChanged(nameof(BuyersSliderWidth));
            RaisePropertyChanged(nameof(SellersSliderWidth));
            RaisePropertyChanged(nameof(IsDataAvailable));
        }
    }
}
