using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.HeatMap.ViewModels;

namespace ZalraVo.Terminal.HeatMap
{
    /// <summary>
    /// One tile of the heat map. Dragging it past the system threshold starts a drag carrying the
    /// tile itself ("Object") and its symbol's unique name, which the heat map reads on drop.
    /// </summary>
    public partial class SymbolPanel : UserControl
    {
        private Point? _dragStart;

        public event StartDragAndDropHandler StartDragAndDrop;

        public SymbolPanel()
        {
            InitializeComponent();
        }

        private void Panel_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _dragStart = e.GetPosition(this);
        }

        private void Panel_OnMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed || _dragStart == null || !(DataContext is SymbolPanelViewModel viewModel))
                return;

            var diff = _dragStart.Value - e.GetPosition(this);
            if (System.Math.Abs(diff.X) <= SystemParameters.MinimumHorizontalDragDistance && System.Math.Abs(diff.Y) <= SystemParameters.MinimumVerticalDragDistance)
                return;

            _dragStart = null;
            var symbolName = viewModel.UniqueSymbolName;
            StartDragAndDrop?.Invoke(symbolName);

            var data = new DataObject();
            data.SetData("Object", this);
            data.SetData(DataFormats.StringFormat, symbolName);
            DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
        }
    }
}
