/*
 * A table row automation peer that caches one custom cell peer per column. When the row's data
 * object implements the UI automation extension interface, it also adds an extension peer to the
 * row's children.
 */
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Automation;
using System.Collections.Generic;
using System.Windows.Automation.Peers;
using ZalraVo.Terminal.ControlsLibrary.AutomationPeers;

namespace ZalraVo.Terminal.ControlsLibrary.ExtendedControls
{
    public class MyGridRowAutomationPeer : GridRowAutomationPeer
    {
        /// <summary>
        /// Keyed by column index; the cache lives as long as this row peer does.
        /// </summary>
        private Dictionary<int, MyGridCellAutomationPeer> cellPeers;

        public MyGridRowAutomationPeer(int rowHandle, DataControlBase dataControl)
            : base(rowHandle, dataControl)
        {
            cellPeers = new Dictionary<int, MyGridCellAutomationPeer>();
        }

        protected override List<AutomationPeer> GetChildrenCore()
        {
            List<AutomationPeer> retVal = base.GetChildrenCore();

            // Requires the row element to be realized with a RowData context; otherwise no
            // extension peer is added.
            if ((DataControl as GridControl)?.View.GetRowElementByRowHandle(RowHandle)?.DataContext is RowData row
                && row.Row is ZalraVo.Terminal.Misc.Interfaces.IUiAutomationExtensible rowExt)
            {
                retVal ??= new List<AutomationPeer>();
                // The id is the control name followed by the row handle; for example, "grid" and 5
                // give "grid5".
                retVal.Add(new ExtensionDataAutomationPeer(DataControl.Name + RowHandle, rowExt));
            }

            return retVal;
        }

        protected override GridCellAutomationPeer GetCellPeer(int columnIndex, bool force = false)
        {
            MyGridCellAutomationPeer? val = null;
            // Returns the same peer object for a given column on every call.
            if (!cellPeers.TryGetValue(columnIndex, out val))
            {
                val = new MyGridCellAutomationPeer(RowHandle, columnIndex, DataControl);
                cellPeers[columnIndex] = val;
            }
            return val;
        }
    }
}
