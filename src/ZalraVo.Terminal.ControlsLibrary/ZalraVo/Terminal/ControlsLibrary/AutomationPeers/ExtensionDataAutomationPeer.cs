/*
 * Serves a row's extension data to UI automation clients through a peer built from an id and an
 * IUiAutomationExtensible source. The name and the Value pattern both call GetExtensionData on
 * each request. The other Core overrides describe a read-only, unfocusable text leaf with no
 * screen position.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using ZalraVo.Terminal.Misc.Interfaces;

namespace ZalraVo.Terminal.ControlsLibrary.AutomationPeers
{
    /// <summary>
    /// A text element with no UI of its own that hands a row's extension data to UI automation:
    /// its automation id is the given name and its name and value are the data, read afresh on
    /// each request.
    /// </summary>
    public class ExtensionDataAutomationPeer : AutomationPeer, IValueProvider
    {
        private readonly string _automationId;
        private readonly IUiAutomationExtensible _source;

        public ExtensionDataAutomationPeer(string automationId, IUiAutomationExtensible source)
        {
            _automationId = automationId;
            _source = source;
        }

        /// <summary>
        /// Only the Value pattern is offered, and this peer answers it itself; every other pattern
        /// gives null.
        /// </summary>
        public override object GetPattern(PatternInterface patternInterface) => patternInterface == PatternInterface.Value ? this : null;

        /// <summary>
        /// Null data reads as an empty name, and through IValueProvider.Value as an empty value
        /// too.
        /// </summary>
        protected override string GetNameCore() => _source.GetExtensionData() ?? string.Empty;

        protected override string GetAutomationIdCore() => _automationId;

        protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.Text;

        protected override string GetClassNameCore() => nameof(ExtensionDataAutomationPeer);

        protected override string GetLocalizedControlTypeCore() => "text";

        /// <summary>
        /// With no children, the peer is a leaf in the automation tree.
        /// </summary>
        protected override List<AutomationPeer> GetChildrenCore() => null;

        protected override string GetAcceleratorKeyCore() => string.Empty;

        protected override string GetAccessKeyCore() => string.Empty;

        /// <summary>
        /// An empty rectangle and a NaN clickable point tell clients there is nothing on screen to
        /// locate or click.
        /// </summary>
        protected override Rect GetBoundingRectangleCore() => Rect.Empty;

        protected override Point GetClickablePointCore() => new Point(double.NaN, double.NaN);

        protected override string GetHelpTextCore() => string.Empty;

        protected override string GetItemStatusCore() => string.Empty;

        protected override string GetItemTypeCore() => string.Empty;

        protected override AutomationPeer GetLabeledByCore() => null;

        protected override AutomationOrientation GetOrientationCore() => AutomationOrientation.None;

        protected override bool HasKeyboardFocusCore() => false;

        protected override bool IsContentElementCore() => true;

        protected override bool IsControlElementCore() => true;

        protected override bool IsEnabledCore() => true;

        protected override bool IsKeyboardFocusableCore() => false;

        protected override bool IsOffscreenCore() => false;

        protected override bool IsPasswordCore() => false;

        protected override bool IsRequiredForFormCore() => false;

        protected override void SetFocusCore()
        {
        }

        bool IValueProvider.IsReadOnly => true;

        string IValueProvider.Value => GetNameCore();

        /// <summary>
        /// Writes are ignored, matching IsReadOnly being true.
        /// </summary>
        void IValueProvider.SetValue(string value)
        {
        }
    }
}
