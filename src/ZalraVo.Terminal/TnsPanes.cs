/*
 * Keeps a registry of TnS panes keyed by trading symbol and passes focus, symbol changes and
 * my-trades history to the views inside them. Panes are registered with Add and dropped with
 * Remove. ChangeSymbolOnTnS and UpdatePanesWithSymbolsList re-key a pane when its view switches
 * symbol. Trade history reaches the views by two paths, and the same config check picks one: when
 * the history filter period already satisfies TnS needs, the controller's mass-add event delivers
 * batches; otherwise MyTradesRequest fetches them itself. Both paths flag as loading only views
 * whose my-trades can be updated, and clear the flag after processing.
 */
using Infragistics.Windows.DockManager;
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.PagesCollection.TnSDialog;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal
{
    public class TnsPanes
    {
        private IController _controller;
        /// <summary>
        /// Each key is the trading symbol a pane shows. A symbol maps to at most one pane, because
        /// Add refuses a key that is already present.
        /// </summary>
        private Dictionary<string, ContentPane> _tnsPanes = new Dictionary<string, ContentPane>();
        public TnsPanes(IController controller)
        {
            _controller = controller;
            _controller.SubscribeOnMassAddTradeTransactions(OnMassAddTradeTransactions);
        }

        public bool Activate(string? symbolName)
        {
            // Only this method accepts a null or empty name. Exist, Add, Remove and Focus pass the
            // name straight to the dictionary, which throws on a null key.
            if (!string.IsNullOrEmpty(symbolName) && _tnsPanes.ContainsKey(symbolName))
            {
                _tnsPanes[symbolName].Activate();
                _tnsPanes[symbolName].ExecuteCommand(ContentPaneCommands.ActivatePane);
                _tnsPanes[symbolName].Focus();
                return true;
            }
            return false;
        }

        public bool Exist(string symbolName)
        {
            return _tnsPanes.ContainsKey(symbolName);
        }

        public bool Add(string symbolName, ContentPane cp)
        {
            if (!_tnsPanes.ContainsKey(symbolName))
            {
                _tnsPanes.Add(symbolName, cp);
                return true;
            }
            return false;
        }

        public bool Remove(string symbolName)
        {
            if (_tnsPanes.ContainsKey(symbolName))
            {
                _tnsPanes.Remove(symbolName);
                return true;
            }
            return false;
        }

        public bool Focus(string symbolName)
        {
            if (_tnsPanes.ContainsKey(symbolName))
            {
                _tnsPanes[symbolName].Focus();
                return true;
            }
            return false;
        }

        public void ChangeSymbolOnTnS(string tradingSymbol, TnSView? tns, ContentPane? contentPane)
        {
            if (tns != null)
            {
                // The old name is read before ChangeSymbol so that its key can still be removed
                // afterwards.
                var prevName = tns.UniqueSymbolName;

                tns.ChangeSymbol(tradingSymbol);
                
                // Without a pane, the view switches symbol but the registry keeps its old key. If
                // tradingSymbol is already a key, Add returns false, and this pane is left
                // unregistered once its old key is gone.
                if (contentPane != null)
                {
                    // The pane and the view get the same unique name so that the two stay matched.
                    contentPane.Name = tns.Name = ProfileManager.GetTnSWindowUniqueName(ProfileManager.TnSWndPrefix, tradingSymbol, tns.DisplaySymbolName);

                    Remove(prevName);
                    Add(tradingSymbol, contentPane);
                }
            }
        }

        public void UpdatePanesWithSymbolsList(List<string> tradingSymbolNames)
        {
            if (tradingSymbolNames == null)
                return;

            var openedPanesCount = _tnsPanes.Count;
            // Only as many names as there are open panes are considered, and the set drops
            // duplicates. Example: panes A and B with the list [B, C, D] give the set {B, C}. C is
            // not open, and the first key outside the set is A, so A's pane is switched to C and
            // re-keyed; B is untouched and D is ignored.
            var symbolNamesToBeShown = new HashSet<string>(tradingSymbolNames.Take(openedPanesCount));

            if (symbolNamesToBeShown.Count > 0)
            {
                foreach (var tn in symbolNamesToBeShown)
                {
                    if (!string.IsNullOrEmpty(tn) && !_tnsPanes.ContainsKey(tn))
                    {
                        // Each switched pane is re-keyed under a wanted name, so the next lookup
                        // finds a different stale pane. When no stale pane is left, the name is
                        // skipped.
                        var prevSymbolName = _tnsPanes.Keys.FirstOrDefault(s => !symbolNamesToBeShown.Contains(s));
                        if (prevSymbolName != null && _tnsPanes.TryGetValue(prevSymbolName, out ContentPane? cp))
                        {
                            var tns = cp.Content as TnSView;
                            ChangeSymbolOnTnS(tn, tns, cp);
                        }
                    }
                }
            }
        }

        private void OnMassAddTradeTransactions(MassTradeTransactionEventArgs e)
        {
            // Batches are used only when the period filter satisfies TnS needs, the reverse of the
            // check in MyTradesRequest, so the two paths never both feed the panes under the same
            // setting.
            var isSatisfyTnsNeeds = Config.Instance.ToolBox.History.Filter.Period.GetIsSatisfyTnsNeeds();
            if (!isSatisfyTnsNeeds || e?.Transactions == null)
                return;

            // An empty batch feeds no pane but still clears the loading flag that MyTradesRequest
            // set; a skipped batch leaves it as it was.
            if (e.Transactions.Count > 0)
                ProcessHistoryTransactions(e.Transactions);

            SetIsMyDataLoading(false);
        }

        public async void MyTradesRequest()
        {
            // The flag is raised before the checks so that, when config leaves the work to
            // OnMassAddTradeTransactions, panes show loading until that handler clears it. If no
            // pane is in my-trades mode, the flag touched no pane, so the early return leaves none
            // stuck loading.
            SetIsMyDataLoading(true);

            var isSatisfyTnsNeeds = Config.Instance.ToolBox.History.Filter.Period.GetIsSatisfyTnsNeeds();
            if (isSatisfyTnsNeeds || !IsAnyTnsInMyTradesMode)
                return;

            var transactions = new List<ZalraVo.Terminal.Common.Reports.TradeTransaction>();
            var skipCanceled = Config.Instance.ToolBox.History.Filter.SkipCanceledOrders;
            try
            {
                // The controller call runs on a thread-pool thread. Any exception is swallowed and
                // the list stays empty, so the panes are processed with no transactions and the
                // flag is still cleared.
                transactions = await System.Threading.Tasks.Task.Run(() => { return _controller.GetTradeTransactions(TnSViewModel.MyTradesFromTime, skipCanceled); });
            }
            catch { }

            ProcessHistoryTransactions(transactions);

            SetIsMyDataLoading(false);
        }

        private void ProcessHistoryTransactions(IEnumerable<ZalraVo.Terminal.Common.Reports.TradeTransaction> transactions)
        {
            if (transactions == null)
                return;

            // Only views whose my-trades can be updated receive the batch; IsAnyTnsInMyTradesMode
            // and SetIsMyDataLoading use the same filter.
            foreach (var pair in _tnsPanes)
            {
                var tns = pair.Value.Content as TnSView;
                if (tns != null && tns.ViewModel.IsMyTradesCanBeUpdated)
                    tns.ViewModel.ProcessHistoryTransactions(transactions, TnSViewModel.MyTradesFromTime, true);
            }
        }

        private bool IsAnyTnsInMyTradesMode
        {
            get
            {
                foreach (var pair in _tnsPanes)
                {
                    var tns = pair.Value.Content as TnSView;
                    if (tns != null && tns.ViewModel.IsMyTradesCanBeUpdated)
                        return true;
                }
                return false;
            }
        }

        private void SetIsMyDataLoading(bool isMyDataLoading)
        {
            foreach (var pair in _tnsPanes)
            {
                var tns = pair.Value.Content as TnSView;
                if (tns != null && tns.ViewModel.IsMyTradesCanBeUpdated)
                    tns.ViewModel.IsMyDataLoading = isMyDataLoading;
            }
        }
    }
}
