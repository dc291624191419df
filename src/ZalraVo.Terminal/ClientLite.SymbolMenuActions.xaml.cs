/*
 * Three sets of menu handlers forward symbol-grid commands to SymbolsGridMenuClicked. Each handler
 * supplies a fixed command key and passes on the symbol argument unchanged. The numbered sets 2
 * and 3 use the same keys as the unsuffixed set, so whichever set a menu binds to, the resulting
 * call is the same. The Remove handlers reuse the hide key but pass null in place of a symbol.
 */
using Lorrivex.Controls;
using System.ComponentModel;
using System.Windows;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal
{
    public partial class ClientLite : Window, INotifyPropertyChanged, IQuoteSubscriber, IBarSubscriber
    {

        /// <summary>
        /// Static, so one value is shared by every ClientLite window; it starts as the default of
        /// FileDialogResult.
        /// </summary>
        private static OpenDialogViewModelBase.FileDialogResult _fileDialogResult = default(OpenDialogViewModelBase.FileDialogResult);

        /// <summary>
        /// These layout values are static and fixed at type load. Size is width 370 by height 200,
        /// and the Point below is X 14, Y 35, in WPF device-independent units.
        /// </summary>
        private static Size _minChartSize = new Size(370, 200);
        private static int _cascadeStep = 30;
        private static Point _wndBorderShift = new Point(14, 35);

        /// <summary>
        /// The key string is the only thing that differs between these handlers; the symbol text
        /// reaches SymbolsGridMenuClicked as given, including null or empty.
        /// </summary>
        private void ShowTicks(string x)
        {
            SymbolsGridMenuClicked("TICKS", x);
        }

        private void ShowChart(string x)
        {
            SymbolsGridMenuClicked("CHART", x);
        }

        private void ShowTimeAndSales(string x)
        {
            SymbolsGridMenuClicked("TNS", x);
        }

        /// <summary>
        /// This key is passed with its mixed casing exactly as written here, unlike the all-caps
        /// keys around it.
        /// </summary>
        private void ShowQuotesAlert(string x)
        {
            SymbolsGridMenuClicked("Quotes_Alert", x);
        }

        private void ShowAdvancedBook(string x)
        {
            SymbolsGridMenuClicked("ADVANCED_BOOK", x);
        }

        private void ShowNewOrder(string x)
        {
            SymbolsGridMenuClicked("NEW_ORDER", x);
        }

        private void ShowSymbolProps(string x)
        {
            SymbolsGridMenuClicked("SYMBOL_PROPERTIES", x);
        }

        private void HideSymbol(string x)
        {
            SymbolsGridMenuClicked("SYMBOL_HIDE", x);
        }

        /// <summary>
        /// Same key as HideSymbol, but with null in place of a symbol, so SymbolsGridMenuClicked
        /// gets no symbol for this command.
        /// </summary>
        private void RemoveSymbol()
        {
            SymbolsGridMenuClicked("SYMBOL_HIDE", null);
        }


        /// <summary>
        /// Mirrors the first set key for key: ShowChart2("X") makes the same call as
        /// ShowChart("X"), SymbolsGridMenuClicked("CHART", "X").
        /// </summary>
        private void ShowTicks2(string x)
        {
            SymbolsGridMenuClicked("TICKS", x);
        }

        private void ShowChart2(string x)
        {
            SymbolsGridMenuClicked("CHART", x);
        }

        private void ShowTimeAndSales2(string x)
        {
            SymbolsGridMenuClicked("TNS", x);
        }

        private void ShowQuotesAlert2(string x)
        {
            SymbolsGridMenuClicked("Quotes_Alert", x);
        }

        private void ShowAdvancedBook2(string x)
        {
            SymbolsGridMenuClicked("ADVANCED_BOOK", x);
        }

        private void ShowNewOrder2(string x)
        {
            SymbolsGridMenuClicked("NEW_ORDER", x);
        }

        private void ShowSymbolProps2(string x)
        {
            SymbolsGridMenuClicked("SYMBOL_PROPERTIES", x);
        }

        private void HideSymbol2(string x)
        {
            SymbolsGridMenuClicked("SYMBOL_HIDE", x);
        }

        /// <summary>
        /// As with RemoveSymbol, the hide key is sent with a null symbol.
        /// </summary>
        private void RemoveSymbol2()
        {
            SymbolsGridMenuClicked("SYMBOL_HIDE", null);
        }

        /// <summary>
        /// A third copy with identical keys; changing a key here leaves the other two sets on the
        /// old key.
        /// </summary>
        private void ShowTicks3(string x)
        {
            SymbolsGridMenuClicked("TICKS", x);
        }

        private void ShowChart3(string x)
        {
            SymbolsGridMenuClicked("CHART", x);
        }

        private void ShowTimeAndSales3(string x)
        {
            SymbolsGridMenuClicked("TNS", x);
        }

        private void ShowQuotesAlert3(string x)
        {
            SymbolsGridMenuClicked("Quotes_Alert", x);
        }

        private void ShowAdvancedBook3(string x)
        {
            SymbolsGridMenuClicked("ADVANCED_BOOK", x);
        }

        private void ShowNewOrder3(string x)
        {
            SymbolsGridMenuClicked("NEW_ORDER", x);
        }

        private void ShowSymbolProps3(string x)
        {
            SymbolsGridMenuClicked("SYMBOL_PROPERTIES", x);
        }

        private void HideSymbol3(string x)
        {
            SymbolsGridMenuClicked("SYMBOL_HIDE", x);
        }

        /// <summary>
        /// Same null-symbol hide call as the other two Remove handlers.
        /// </summary>
        private void RemoveSymbol3()
        {
            SymbolsGridMenuClicked("SYMBOL_HIDE", null);
        }

    }
}
