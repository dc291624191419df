/*
 * An automation peer that presents a TextBlock as a Text control element. Its Name is the block's
 * text, its class name is fixed, and it has no children.
 */
using System.Collections.Generic;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace ZalraVo.Terminal.ControlsLibrary.ExtendedControls
{
    public class TextBlockPeer : FrameworkElementAutomationPeer
    {
        public TextBlockPeer(TextBlock owner) : base(owner)
        {
        }

        protected override string GetClassNameCore()
        {
            return "TextBlockAccessable";
        }

        protected override string GetLocalizedControlTypeCore()
        {
            return "text";
        }

        protected override string GetNameCore()
        {
            // Read on every query, so automation clients always see the current text.
            return ((TextBlock)Owner).Text;
        }

        protected override bool IsControlElementCore()
        {
            return true;
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Text;
        }

        protected override List<AutomationPeer> GetChildrenCore()
        {
            // Returning null reports no child peers for the block.
            return null;
        }
    }
}
