using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Common.Requests;
using ZalraVo.Terminal.DataModel.Extensions;
using ZalraVo.Terminal.PagesCollection.SymbolsInfoDialog;
using ZalraVo.Terminal.Settings.Profiles;

namespace ZalraVo.Terminal
{
    public partial class ClientLite : Window, INotifyPropertyChanged, IQuoteSubscriber, IBarSubscriber
    {
        /// <summary>
        /// True while a split reload of the market watch runs on the UI thread.
        /// </summary>
        private bool _isProcessingSplit;

        #region Market watch modules

        /// <summary>
        /// The heat map, pulse and one-click panels show the symbols visible in the grid, in the
        /// grid's order: the favorites, or the selected group. The flag tells them whether any
        /// symbol is hidden.
        /// </summary>
        private IReadOnlySet<string> GetVisibleSymbolsForOtherMarketWatchModules(out bool isAnySymbolHidden)
        {
            var profiles = SymbolsViewModel?.GetCurrentSymbolsIncludeGroups() ?? new List<SymbolProfile>();
            isAnySymbolHidden = profiles.Any(p => !p.IsVisible);
            return new HashSet<string>(profiles.Where(p => p.IsVisible).Select(p => p.UniqueSymbolName));
        }

        /// <summary>
        /// The daily close bid the symbols grid holds; NaN when it has none yet.
        /// </summary>
        private double GetCloseBid(string uniqueSymbolName)
        {
            return SymbolsViewModel?.GetCloseBid(uniqueSymbolName, out _) ?? double.NaN;
        }

        /// <summary>
        /// As GetCloseBid, but a missing value is requested from the history; the reply reaches
        /// the new order pane through UpdateCloseBidValues.
        /// </summary>
        private double GetOrRequestCloseBid(string uniqueSymbolName)
        {
            var closeBid = GetCloseBid(uniqueSymbolName);
            if (double.IsNaN(closeBid) && !string.IsNullOrEmpty(uniqueSymbolName))
                SendSymbolsCloseBarRequest(new List<string> { uniqueSymbolName });
            return closeBid;
        }

        #endregion

        #region Symbols menu

        private void AddSymbolToFavorites(string uniqueSymbolName)
        {
            SymbolsViewModel?.ShowSymbol(uniqueSymbolName);
        }

        /// <summary>
        /// The grid's own hide/show all does not raise its symbols update, so the other modules
        /// and the menus are refreshed here.
        /// </summary>
        private void HideAllSymbols()
        {
            SymbolsViewModel.HideAllSymbols();
            OnSymbolsViewModel_SymbolsUpdated();
        }

        private void ShowAllSymbols()
        {
            SymbolsViewModel.ShowAllSymbols();
            OnSymbolsViewModel_SymbolsUpdated();
        }

        private void ResetToDefaultSymbols()
        {
            SymbolsViewModel.ResetToDefault();
        }

        /// <summary>
        /// One symbol's properties in a window of their own; a window already open is replaced.
        /// </summary>
        private void OpenSymbolPropertiesDialog(string uniqueSymbolName)
        {
            var symbol = _controller.GetSymbolsDataStorage()?.GetSymbolOrNull(uniqueSymbolName);
            if (symbol == null)
                return;

            _symbolPropDlg?.Close();
            _symbolPropDlg = new SymbolPropertiesDialog(_controller, symbol, ViewModel.ShowMergerAndAcquisitionDetailsWindowModal) { Owner = this };
            _symbolPropDlg.Closed += (s, e) =>
            {
                if (ReferenceEquals(_symbolPropDlg, s))
                    _symbolPropDlg = null;
            };
            _symbolPropDlg.Show();
        }

        /// <summary>
        /// The symbols dialog, with the given symbol selected ("ALL" selects none). Changes of
        /// visibility made there reach the market watch while it is open.
        /// </summary>
        private void OpenAllSymbolsPropertiesDialog(string uniqueSymbolName)
        {
            var viewModel = new SymbolsInfoViewModel(_controller, null, uniqueSymbolName == "ALL" ? null : uniqueSymbolName);
            viewModel.UpdateSymbolProperties += SymbolsVisibilityUpdate;
            _symbolsDlg = new SymbolsInfoDialog(viewModel, ViewModel.ShowMergerAndAcquisitionDetailsWindowModal) { Owner = this };
            _symbolsDlg.ShowDialog();
            viewModel.UpdateSymbolProperties -= SymbolsVisibilityUpdate;
        }

        #endregion

        #region One-click modify

        /// <summary>
        /// A line dragged on a chart: a pending order's price (with its stop loss and take profit
        /// moved by the same distance when they are attached), or a stop loss or take profit.
        /// </summary>
        private void OCT_ModifyOrderRequest(Order order, double newValue, bool isPendingPrice, bool isSl, bool isTp, bool isMoveSlTpAtOnce)
        {
            if (order == null)
                return;

            if (!CheckTraderAvailability(order.Symbol?.UniqueName, true, false, true, true, true, true, true, false))
                return;

            var value = (decimal)newValue;
            var request = new ModifyOrderRequest(order);
            if (isPendingPrice)
            {
                var oldPrice = order.Type == OrderType.Stop ? order.StopPrice : order.Price;
                if (order.Type == OrderType.Stop)
                    request.NewStopPrice = value;
                else
                    request.NewPrice = value;

                if (isMoveSlTpAtOnce && oldPrice.HasValue)
                {
                    var diff = value - oldPrice.Value;
                    if (order.StopLoss.HasValue && order.StopLoss.Value != 0)
                        request.NewSL = order.StopLoss.Value + diff;
                    if (order.TakeProfit.HasValue && order.TakeProfit.Value != 0)
                        request.NewTP = order.TakeProfit.Value + diff;
                }
            }
            else if (isSl)
                request.NewSL = value;
            else if (isTp)
                request.NewTP = value;
            else
                return;

            var result = _controller.RequestModifyOrder(request);
            if (result != RequestResult.Success)
                ShowOctPopupMessage(result.ToLocalizedString());
        }

        #endregion
    }
}
