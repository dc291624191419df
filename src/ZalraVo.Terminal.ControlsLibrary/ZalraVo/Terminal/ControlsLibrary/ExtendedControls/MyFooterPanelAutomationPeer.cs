/*
 * A footer panel automation peer that adds peers for the grid's named summary TextBlocks to the
 * base children, so automation clients can read summary values.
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
    /// Extension for FooterPanel
    /// </summary>
    public class MyFooterPanelAutomationPeer : FooterPanelAutomationPeer
    {
        public MyFooterPanelAutomationPeer(DataControlBase dataControl, FrameworkElement element)
            : base(dataControl, element)
        {
        }

        /// <summary>
        /// Uses the data control itself as the peer's element when no footer element is supplied.
        /// </summary>
        public MyFooterPanelAutomationPeer(DataControlBase dataControl)
            : base(dataControl, dataControl)
        {
        }

        protected override List<AutomationPeer> GetChildrenCore()
        {
            var retVal = base.GetChildrenCore();
            var summaryTextBlocks = ExtendedGridControl.GetSummaryTextBlocks();
            // Searches the whole data control's visual children, not only the footer element. It
            // keeps TextBlocks whose Name is in ExtendedGridControl's summary set and skips any
            // TextBlock with another name.
            foreach (var tb in Extensions.GetVisualChildren(DataControl).OfType<System.Windows.Controls.TextBlock>().Where(x => summaryTextBlocks.Contains(x.Name)))
            {
                if (tb is null)
                    continue;

                AutomationPeer? tbap;

                // CreatePeerForElement returns the element's peer, or null when the element has
                // none; only non-null peers are appended.
                if ((tbap = UIElementAutomationPeer.CreatePeerForElement(tb)) is not null)
                    retVal.Add(tbap);
            }

            return retVal;
        }
    }
}
