using System.ComponentModel;
using System.Globalization;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.DataModel.Extensions;

namespace ZalraVo.Terminal.AdvancedBook
{
    /// <summary>
    /// One row of the book: a level's price and volume, with the pending volumes resting at that
    /// price. The columns run buy side, price, sell side; a bid level fills the bid volume and an
    /// ask level the ask volume, so a blank record (no level yet) shows empty cells.
    /// </summary>
    public class BookFeedTickRecord : INotifyPropertyChanged
    {
        private string _pendingBuyAmount = string.Empty;
        private string _pendingSellAmount = string.Empty;

        public event PropertyChangedEventHandler PropertyChanged;

        public FeedLevel2 Level2 { get; private set; }

        public string PendingBuyAmount
        {
            get { return _pendingBuyAmount; }
            set { _pendingBuyAmount = value; RaisePropertyChanged(nameof(PendingBuyAmount)); }
        }

        public string BidVolume { get; private set; } = string.Empty;

        public string Price { get; private set; } = string.Empty;

        public string AskVolume { get; private set; } = string.Empty;

        public string PendingSellAmount
        {
            get { return _pendingSellAmount; }
            set { _pendingSellAmount = value; RaisePropertyChanged(nameof(PendingSellAmount)); }
        }

        public void Init(FeedLevel2 level2, Symbol symbol)
        {
            Level2 = level2;
            Price = level2.Price.ToString(symbol.PriceFormat, CultureInfo.InvariantCulture);
            var volume = symbol.VolumeToLotQtyFormatString(level2.Volume);
            BidVolume = level2.Type == PriceType.Bid ? volume : string.Empty;
            AskVolume = level2.Type == PriceType.Ask ? volume : string.Empty;

            RaisePropertyChanged(nameof(Level2));
            RaisePropertyChanged(nameof(BidVolume));
            RaisePropertyChanged(nameof(Price));
            RaisePropertyChanged(nameof(AskVolume));
        }

        private void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
