// Stand-in for DevExpress WPF, which no registry serves: UI automation peers of the grid, which give a peer per row, per cell and for the footers.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation.Peers;

namespace DevExpress.Xpf.Grid.Automation
{
    public class GridControlAutomationPeer : FrameworkElementAutomationPeer
    {
        public GridControlAutomationPeer(GridControl grid)
            : base(grid)
        {
            GridControl = grid;
        }

        protected GridControl GridControl { get; }

        protected virtual AutomationPeer CreateRowPeer(int rowHandle)
        {
            return new GridRowAutomationPeer(rowHandle, GridControl);
        }

        protected virtual AutomationPeer CreateGroupFooterAutomationPeer(int rowHandle)
        {
            return new GroupFooterAutomationPeer(rowHandle, GridControl, null);
        }

        protected virtual FooterPanelAutomationPeer CreateFooterPeer()
        {
            return null;
        }

        /// <summary>
        /// A peer for each row, then the footer's.
        /// </summary>
        protected override List<AutomationPeer> GetChildrenCore()
        {
            var children = new List<AutomationPeer>();
            for (var i = 0; i < GridControl.VisibleRowCount; i++)
                children.Add(CreateRowPeer(GridControl.GetRowHandleByVisibleIndex(i)));
            var footer = CreateFooterPeer();
            if (footer != null)
                children.Add(footer);
            return children;
        }
    }

    public class GridRowAutomationPeer : FrameworkElementAutomationPeer
    {
        public GridRowAutomationPeer(int rowHandle, DataControlBase dataControl)
            : base(dataControl)
        {
            RowHandle = rowHandle;
            DataControl = dataControl;
        }

        protected int RowHandle { get; }

        protected DataControlBase DataControl { get; }

        protected virtual GridCellAutomationPeer GetCellPeer(int columnIndex, bool force = false)
        {
            return new GridCellAutomationPeer(RowHandle, columnIndex, DataControl);
        }

        /// <summary>
        /// A peer for each column's cell.
        /// </summary>
        protected override List<AutomationPeer> GetChildrenCore()
        {
            var children = new List<AutomationPeer>();
            if (DataControl is GridControl grid)
                for (var i = 0; i < grid.Columns.Count; i++)
                    children.Add(GetCellPeer(i));
            return children;
        }
    }

    public class GridCellAutomationPeer : FrameworkElementAutomationPeer
    {
        public GridCellAutomationPeer(int rowHandle, int columnIndex, DataControlBase dataControl)
            : base(dataControl)
        {
            RowHandle = rowHandle;
            DataControl = dataControl;
            Column = (dataControl as GridControl)?.Columns[columnIndex];
        }

        protected int RowHandle { get; }

        protected ColumnBase Column { get; }

        protected DataControlBase DataControl { get; }

        protected override List<AutomationPeer> GetChildrenCore()
        {
            return new List<AutomationPeer>();
        }
    }

    public class FooterPanelAutomationPeer : FrameworkElementAutomationPeer
    {
        public FooterPanelAutomationPeer(DataControlBase dataControl, FrameworkElement element)
            : base(element)
        {
            DataControl = dataControl;
        }

        protected DataControlBase DataControl { get; }

        protected override List<AutomationPeer> GetChildrenCore()
        {
            return new List<AutomationPeer>();
        }
    }

    public class GroupFooterAutomationPeer : FrameworkElementAutomationPeer
    {
        public GroupFooterAutomationPeer(int rowHandle, GridControl dataControl, string name)
            : base(dataControl)
        {
            RowHandle = rowHandle;
            DataControl = dataControl;
        }

        protected int RowHandle { get; }

        protected GridControl DataControl { get; }

        protected override List<AutomationPeer> GetChildrenCore()
        {
            return new List<AutomationPeer>();
        }
    }

    public static class GridControlAutomationPeerHelper
    {
        /// <summary>
        /// The grid draws no footer panel here.
        /// </summary>
        public static FrameworkElement GetFooterPanelUIElement(GridControl grid)
        {
            return null;
        }
    }
}
