/*
 * A grid cell automation peer that adds the automation peers found inside the cell's visual
 * element to the base children, so content inside a cell is visible to UI automation. A recursive
 * walk collects the nearest descendants that produce peers.
 */
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Automation;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Media;

namespace ZalraVo.Terminal.ControlsLibrary.ExtendedControls
{
    //
    // This class is essentially a workaround for the issue https://www.devexpress.com/Support/Center/Question/Details/Q579013
    // Which leads to a bug when DataItemAutomationPeer doesn't call overriden methods in the cell peer.
    //
    public class MyGridCellAutomationPeer : GridCellAutomationPeer
    {
        public MyGridCellAutomationPeer(int rowHandle, int columnIndex, DataControlBase dataControl) :
            base(rowHandle, columnIndex, dataControl)
        {
        }

        protected override List<AutomationPeer> GetChildrenCore()
        {
            List<AutomationPeer> retVal = base.GetChildrenCore();


            // Assumes the data control is a GridControl, since the cast throws otherwise. When no
            // cell element is found, Iterate receives null and nothing is added beyond the base
            // children.
            Iterate(((GridControl)DataControl).View.GetCellElementByRowHandleAndColumn(RowHandle, Column), (AutomationPeer peer) =>
            {
                retVal.Add(peer);
                // Returning false keeps the walk going, so every qualifying descendant is
                // collected.
                return false;
            });


            return retVal;
        }

        private delegate bool IteratorCallback(AutomationPeer peer);

        /// <summary>
        /// Walks the tree depth-first. A child that yields a peer is passed to the callback, and
        /// its own subtree is not visited. A child without a peer is searched recursively. The
        /// method returns true as soon as any callback returns true, which ends the loop at every
        /// level.
        /// </summary>
        private static bool Iterate(DependencyObject? parent, IteratorCallback callback)
        {
            var retVal = false;
            if (parent != null)
            {
                // For example, a cell holding a panel without a peer that contains two elements
                // with peers contributes those two peers, not the panel's.
                for (int childrenCount = VisualTreeHelper.GetChildrenCount(parent), i = 0; i < childrenCount && !retVal; i++)
                {
                    var child = VisualTreeHelper.GetChild(parent, i);
                    AutomationPeer? peer;
                    // A UIElement with no peer falls through the 3D check and on to the recursive
                    // search.
                    if (child != null && child is UIElement)
                    {
                        if ((peer = UIElementAutomationPeer.CreatePeerForElement((UIElement)child)) != null)
                        {
                            retVal = callback(peer);
                            continue;
                        }
                    }
                    if (child != null && child is UIElement3D)
                    {
                        if ((peer = UIElement3DAutomationPeer.CreatePeerForElement((UIElement3D)child)) != null)
                        {
                            retVal = callback(peer);
                            continue;
                        }
                    }
                    retVal = Iterate(child, callback);
                }
            }
            return retVal;
        }
    }
}
