/*
 * Holds a symbol's name, margin and profit currencies and a flag, all set once in the constructor,
 * and raises INotifyPropertyChanged events so listeners can re-read the two currencies on request.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.SymbolProperties
{
    public class SymbolNameInfo : INotifyPropertyChanged
    {
        public string SymbolName { get; }

        public string MarginCurrency { get; }

        public string ProfitCurrency { get; }

        public bool IsAsset2LogoVisible { get; }

        public SymbolNameInfo(string symbolName, string marginCurrency, string profitCurrency, bool isAsset2LogoVisible)
        {
            SymbolName = symbolName;
            MarginCurrency = marginCurrency;
            ProfitCurrency = profitCurrency;
            IsAsset2LogoVisible = isAsset2LogoVisible;
        }

        /// <summary>
        /// The currencies stay unchanged; the events only prompt listeners to refresh what they
        /// derive from them.
        /// </summary>
        public void UpdateAssetLogos()
        {
            RaisePropertyChanged(nameof(MarginCurrency));
            RaisePropertyChanged(nameof(ProfitCurrency));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            // With no subscribers, the null-conditional call does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
