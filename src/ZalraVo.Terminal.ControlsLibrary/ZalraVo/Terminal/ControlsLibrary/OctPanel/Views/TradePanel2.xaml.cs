/*
 * Code-behind for a trading panel control that starts a drag of itself from its top grid. A left
 * press records the start point, and mouse moves compare the offset against the system drag
 * thresholds. Once a threshold is exceeded, a data object holding the symbol's unique name and the
 * control itself goes to the view model's _dm. Entering the grid clears the start point, so a new
 * press is needed there first.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.ControlsLibrary.OctPanel.ViewModels;

namespace ZalraVo.Terminal.ControlsLibrary.OctPanel.Views
{
    public partial class TradePanel2 : UserControl
    {
        private Point? _initialDragPos;

        public TradePanel2()
        {
            InitializeComponent();
        }

        public string UniqueSymbolName => 
            (DataContext as OctViewModel)?.Symbol?.UniqueName;

        private void TopGrid_OnMouseEnter(object sender, MouseEventArgs e)
        {
            _initialDragPos = null;
        }

        private void TopGrid_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                _initialDragPos = e.GetPosition(sender as Grid);
        }

        private void TopGrid_OnMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Skipped while the volume combo box holds focus or mouse capture, so using it
                // never starts a panel drag.
                if (IsVolumeComboboxHasAnyFocus)
                    return;
                if (_initialDragPos != null)
                {
                    Point currentPos = e.GetPosition(sender as Grid);
                    Vector diff = _initialDragPos.Value - currentPos;
                    // Either axis is enough: with a threshold of 4, a 5-pixel horizontal move
                    // starts a drag.
                    if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                        Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                    {
                        var dragData = new DataObject();
                        dragData.SetData(DataFormats.StringFormat, UniqueSymbolName);
                        dragData.SetData("Object", this);
                        (DataContext as OctViewModel)?._dm?.StartingDragAndDrop(dragData);
                    }
                }
            }
        }

        public bool IsVolumeComboboxHasAnyFocus => comboBoxVolume.IsKeyboardFocusWithin || comboBoxVolume.IsKeyboardFocused || comboBoxVolume.IsFocused || comboBoxVolume.IsMouseCaptured || comboBoxVolume.IsMouseCaptureWithin;

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // When UI automation is disabled, this control exposes no automation peer.
            if (!Constants.EnableUiAutomation)
                return null;

            return base.OnCreateAutomationPeer();
        }
    }
}
