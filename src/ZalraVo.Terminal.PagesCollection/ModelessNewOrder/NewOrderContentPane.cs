using Infragistics.Windows.DockManager;
using Infragistics.Windows.DockManager.Events;
using System;
using System.Collections.Generic;
using System.Windows;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Views;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.PagesCollection.ModelessNewOrder
{
    public class NewOrderContentPane : ContentPane, ISymbolName
    {
        private readonly NewOrderView _view;

        public Symbol Symbol => _view.Symbol;

        public Action<string> CreateAlertCallBack
        {
            get => _view.CreateAlertCallBack;
            set => _view.CreateAlertCallBack = value;
        }

        public Action<string> OpenStockChartCallBack
        {
            get => _view.OpenStockChartCallBack;
            set => _view.OpenStockChartCallBack = value;
        }

        public Action<string> OpenTNSCallBack
        {
            get => _view.OpenTNSCallBack;
            set => _view.OpenTNSCallBack = value;
        }

        public NewOrderContentPane(NewOrderView view)
        {
            _view = view;

            // The layout finds this pane again by the name's prefix when a saved profile loads.
            Name = "NewOrder";
            Header = view.GetTitle();
            AllowDrop = false;
            AllowInDocumentHost = false;
            HorizontalAlignment = HorizontalContentAlignment = HorizontalAlignment.Stretch;
            SaveInLayout = true;
            Content = view;
            Background = view.Background;
            CloseAction = PaneCloseAction.RemovePane;

            Closing += Pane_Closing;
            _view.ShowChartEvent += NewOrderViewOnShowChartEvent;
        }

        public void ChangeParameters(string symbol, decimal volume, OrderType type, OrderSide side, decimal price, bool instantExecute, bool openStrategies)
        {
            _view.Init(symbol, volume, type, side, price, instantExecute, openStrategies);
        }

        public void ClearCloseBid()
        {
            _view.ClearCloseBid();
        }

        public void ResetHighLow(IReadOnlyDictionary<string, EasyPairBar> eodBarsBySymbols)
        {
            _view.ResetHighLow(eodBarsBySymbols);
        }

        public void UpdateCloseBidValues(IReadOnlyDictionary<string, EasyBar> closeBarsBySymbol)
        {
            _view.UpdateCloseBidValues(closeBarsBySymbol);
        }

        public void ResetCloseBidValues(Func<string, bool> predicate)
        {
            _view.ResetCloseBidValues(predicate);
        }

        public void UpdateMarketWatchSymbols(List<string> marketWatchSymbolNames)
        {
            _view.UpdateMarketWatchSymbols(marketWatchSymbolNames);
        }

        /// <summary>
        /// Called when the symbol list has arrived; the view then rebuilds its symbol list and
        /// shows the chosen or the default symbol again.
        /// </summary>
        public void UpdateSymbolProperties()
        {
            _view.OnSymbolsUpdated();
        }

        public void UpdateLanguage()
        {
            _view.UpdateLanguage();
            Header = _view.GetTitle();
        }

        private void Pane_Closing(object sender, PaneClosingEventArgs e)
        {
            var window = this.GetParentOfType<PaneToolWindow>();
            if (window != null)
                Config.Instance.Window.NewOrderDialogWidth = window.ActualWidth;

            _view.OnClosing();
            _view.OnPaneClosed();
            // Handlers are detached so the pane and the view do not keep each other alive after
            // the pane is removed.
            Closing -= Pane_Closing;
            _view.ShowChartEvent -= NewOrderViewOnShowChartEvent;
        }

        /// <summary>
        /// Showing the chart widens a floating window to the saved width and hiding it narrows the
        /// window to the order body; the right edge stays where it is.
        /// </summary>
        private void NewOrderViewOnShowChartEvent(bool isShowChart)
        {
            var window = this.GetParentOfType<PaneToolWindow>();
            if (window == null)
                return;

            var currentWidth = window.Width;
            if (isShowChart)
            {
                window.Width = Config.Instance.Window.NewOrderDialogWidth <= WindowConfig.NewOrderDialogMintWidth
                    ? WindowConfig.NewOrderDialogDefaultWidth
                    : Config.Instance.Window.NewOrderDialogWidth;
            }
            else
            {
                Config.Instance.Window.NewOrderDialogWidth = window.ActualWidth;
                window.Width = WindowConfig.NewOrderDialogMintWidth;
            }

            window.Left += currentWidth - window.Width;
        }
    }
}
