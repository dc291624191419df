/*
 * A grid control that toggles the column chooser on a keyboard shortcut and installs a custom
 * automation peer. It also owns the set of summary TextBlock names that the footer and group
 * footer peers search for when they expose summary values to UI automation.
 */
using DevExpress.Xpf.Grid;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Input;

namespace ZalraVo.Terminal.ControlsLibrary.ExtendedControls
{
    public class ExtendedGridControl : GridControl
    {
        internal const string SummaryTextBlockName = "SummaryAsStringTextBlock";

        /// <summary>
        /// Static and shared by all grids. Lookups use the default string comparer, so names must
        /// match exactly, including case.
        /// </summary>
        private readonly static HashSet<string> _summaryTextBlocks = new HashSet<string>
        {
            SummaryTextBlockName,
            "SummaryTextBlockTradedVolume",
            "SummaryTextBlockCurrentProfit",
            "SummaryTextBlockCommission",
            "SummaryTextBlockRebate",
            "SummaryTextBlockFee",
            "SummaryTextBlockSwap",
            "SummaryTextBlockTax",
            "SummaryTextBlockNetPL",
            "SummaryTextBlockProfitLoss",
            "SummaryTextBlockCredit",
            "SummaryTextBlockDeposit",
            "SummaryTextBlockWithdrawal",
            "SummaryTextBlockDividends",
        };

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Fires only while the left Ctrl, left Shift and left Alt keys are all held; the
            // right-hand modifier keys don't count.
            if (e.Key == Key.S
                && e.KeyboardDevice.IsKeyDown(Key.LeftCtrl)
                && e.KeyboardDevice.IsKeyDown(Key.LeftShift)
                && e.KeyboardDevice.IsKeyDown(Key.LeftAlt))
            {
                // Any exception from showing or hiding the chooser is swallowed.
                try
                {
                    if (View.IsColumnChooserVisible)
                        View.HideColumnChooser();
                    else
                        View.ShowColumnChooser();
                }
                catch { }
            }
            // Runs for every key, the shortcut included, so the grid's own key handling is never
            // skipped.
            base.OnKeyDown(e);
        }

        internal static IReadOnlySet<string> GetSummaryTextBlocks() => _summaryTextBlocks;

        /// <summary>
        /// Replaces the stock peer so that rows, group footers, the footer and the summary text get
        /// the custom peers.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new MyGridControlAutomationPeer(this);
        }

        public AutomationPeer GetPeer()
        {
            return AutomationPeer;
        }
    }
}
