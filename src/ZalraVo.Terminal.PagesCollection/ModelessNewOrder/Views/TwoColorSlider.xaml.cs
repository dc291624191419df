/*
 * Shows a buyers-versus-sellers split as two percentage labels and two proportional bar widths,
 * all derived from one nullable buyer fraction. Callers push a new fraction through UpdateValues,
 * which raises change notifications for every derived property so that anything bound to this
 * control, its own DataContext, re-reads them. A null fraction shows dashes and equal bar widths.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Views
{
    /// <summary>
    /// Interaction logic for TwoColorSlider.xaml
    /// </summary>
    public partial class TwoColorSlider : UserControl, INotifyPropertyChanged
    {
        private double? _buyers;
        
        public TwoColorSlider()
        {
            InitializeComponent();
            DataContext = this;
        }

        public string BuyersValueStr
        {
            get
            {
                if (!_buyers.HasValue)
                    return "-";

                return _buyers.Value.ToString("P0");
            }
        }
        public string SellersValueStr
        {
            get
            {
                if (!_buyers.HasValue)
                    return "-";

                // Sellers are the complement of buyers, so a buyer fraction of 0.25 gives a
                // sellers label of 75 percent.
                return (1-_buyers.Value).ToString("P0");
            }
        }
        public GridLength BuyersSliderWidth
        {
            get
            {
                if (!_buyers.HasValue)
                    return new GridLength(1, GridUnitType.Star);

                // The fraction is scaled to a whole-number star weight and truncated, e.g. 0.376
                // gives 37 here and 63 for the sellers bar.
                return new GridLength((int)(_buyers*100 ?? 0), GridUnitType.Star); ;
            }
        }
        public GridLength SellersSliderWidth
        {
            get
            {
                if (!_buyers.HasValue)
                    return new GridLength(1, GridUnitType.Star);

                return new GridLength(100 - (int)(_buyers*100 ?? 0), GridUnitType.Star); ;
            }
        }

        public bool IsDataAvailable => _buyers.HasValue;

        public void UpdateValues(double? buyers)
        {
            // The field is set before notifying so that handlers reading the properties see the
            // new value.
            _buyers = buyers;
            OnPropertyChanged("SellersValueStr");
            OnPropertyChanged("BuyersValueStr");
            OnPropertyChanged("SellersSliderWidth");
            OnPropertyChanged("BuyersSliderWidth");
            OnPropertyChanged("IsDataAvailable");
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
