using System;
using System.ComponentModel;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// One row of the time and sales list: a trade at a price, on the ask or the bid side.
    /// </summary>
    public class TnSItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public DateTime Time { get; set; }

        public decimal Price { get; set; }

        public double Volume { get; set; }

        public PriceType Side { get; set; }

        /// <summary>
        /// True for rows loaded from the history, false for live ticks.
        /// </summary>
        public bool IsHistoryTick { get; set; }

        /// <summary>
        /// The volume in the second asset: price times volume.
        /// </summary>
        public decimal Asset2Volume => Price * (decimal)Volume;

        /// <summary>
        /// The volume is shown in lots or in units as the settings say; after they change, the
        /// row's volume columns are drawn again.
        /// </summary>
        public void UpdateVolume()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Volume)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Asset2Volume)));
        }
    }
}
