/*
 * A group footer automation peer that appends peers for the grid's summary TextBlocks to the base
 * children, matching them against the names kept by ExtendedGridControl.
 */
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Automation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using Extensions = DevExpress.Mvvm.UI.LayoutTreeHelper;

namespace ZalraVo.Terminal.ControlsLibrary.ExtendedControls
{
    /// <summary>
    /// Extension for GroupFooter
    /// </summary>
    public class MyGroupFooterAutomationPeer : GroupFooterAutomationPeer
    {
        /// <summary>
        /// Passes this class's name as the third argument of the base constructor.
        /// </summary>
        public MyGroupFooterAutomationPeer(int rowHandle, GridControl dataControl)
            : base(rowHandle, dataControl, nameof(MyGroupFooterAutomationPeer))
        {
        }


        protected override List<AutomationPeer> GetChildrenCore()
        {
            var retVal = base.GetChildrenCore();
            var summaryTextBlocks = ExtendedGridControl.GetSummaryTextBlocks();
            // The lookup covers the whole data control, not just this group footer. The same
            // summary TextBlocks can therefore appear under every group footer as well as under
            // the footer panel.
            foreach (var tb in Extensions.GetVisualChildren(DataControl).OfType<System.Windows.Controls.TextBlock>().Where(x => summaryTextBlocks.Contains(x.Name)))
            {
                if (tb is null)
                    continue;

                AutomationPeer? tbap;

                // Elements without a peer are skipped.
                if ((tbap = UIElementAutomationPeer.CreatePeerForElement(tb)) is not null)
                    retVal.Add(tbap);
            }

            return retVal;
        }
    }
}
