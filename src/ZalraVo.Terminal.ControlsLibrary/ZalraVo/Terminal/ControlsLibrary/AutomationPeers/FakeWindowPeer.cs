/*
 * UI Automation peer that reports its owner element as a Window control with a fixed name.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation.Peers;

namespace ZalraVo.Terminal.ControlsLibrary.AutomationPeers
{
    public class FakeWindowPeer : FrameworkElementAutomationPeer
    {
        public FakeWindowPeer(FrameworkElement owner) : base(owner) { }

        protected override string GetNameCore() => "CustomWindowAutomationPeer";

        protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.Window;

        /// <summary>
        /// Returning an empty list hides the owner's descendants from the automation tree.
        /// </summary>
        protected override List<AutomationPeer> GetChildrenCore() => new();
    }
}
