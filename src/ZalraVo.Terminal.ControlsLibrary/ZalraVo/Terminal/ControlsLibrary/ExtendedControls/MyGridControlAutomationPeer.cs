/*
 * The root automation peer for ExtendedGridControl. It hands out the custom row, group footer and
 * footer peers, and appends a TextBlockPeer for the grid's main summary text block to its
 * children.
 */
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Automation;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace ZalraVo.Terminal.ControlsLibrary.ExtendedControls
{
    public class MyGridControlAutomationPeer : GridControlAutomationPeer
    {
        public MyGridControlAutomationPeer(GridControl grid) : base(grid)
        {
        }

        protected override AutomationPeer CreateRowPeer(int rowHandle)
        {
            // Only non-negative row handles in a TableView get the custom row peer; other views
            // and negative handles get the base peer.
            if (GridControl.View is TableView && rowHandle >= 0)
            {
                return new MyGridRowAutomationPeer(rowHandle, GridControl);
            }
            return base.CreateRowPeer(rowHandle);
        }

        protected override AutomationPeer CreateGroupFooterAutomationPeer(int rowHandle)
        {
            return new MyGroupFooterAutomationPeer(rowHandle, GridControl);
        }

        protected override FooterPanelAutomationPeer CreateFooterPeer()
        {
            var footerPanel = GridControlAutomationPeerHelper.GetFooterPanelUIElement(GridControl);
            // When no footer panel element is found, no footer peer is created and null is
            // returned.
            if (footerPanel != null)
                return new MyFooterPanelAutomationPeer(GridControl, footerPanel);
            return null;
        }

        protected override List<AutomationPeer> GetChildrenCore()
        {
            var retVal = base.GetChildrenCore();

            // Only the first TextBlock named SummaryAsStringTextBlock is used, and a new
            // TextBlockPeer is built on every call.
            var summaryTextBlock = LayoutTreeHelper.GetVisualChildren(GridControl).OfType<TextBlock>().FirstOrDefault(x => x.Name == ExtendedGridControl.SummaryTextBlockName);

            if (summaryTextBlock != null)
                retVal.Add(new TextBlockPeer(summaryTextBlock));

            return retVal;
        }
    }
}
