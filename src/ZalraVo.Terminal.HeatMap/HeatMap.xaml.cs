/*
 * A WPF control shows a heat map of symbol panels whose state lives in the HeatMapViewModel
 * assigned through ModelSource. Mouse clicks, drag-over, drops and key presses are hit-tested
 * against the panels with GetSymbolPanelByMousePosition and turned into changes on that view model
 * plus outward events (double-click, reorder, hide, drag start). Every input handler reads
 * ModelSource directly, so it must be assigned before the user can interact with the control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.HeatMap.ViewModels;
using DataFormats = System.Windows.DataFormats;
using DragDropEffects = System.Windows.DragDropEffects;
using DragEventArgs = System.Windows.DragEventArgs;
using UserControl = System.Windows.Controls.UserControl;

namespace ZalraVo.Terminal.HeatMap
{
    public partial class HeatMap : UserControl
    {
        public static readonly DependencyProperty ModelSourceProperty =
          DependencyProperty.Register("ModelSource", typeof(HeatMapViewModel), typeof(HeatMap), new PropertyMetadata(null, OnModelSourcePropertyChanged));

        public HeatMapViewModel ModelSource
        {
            get { return (HeatMapViewModel)GetValue(ModelSourceProperty); }
            set { SetValue(ModelSourceProperty, value); }
        }

        /// <summary>
        /// The DataContext of the inner HeatMapUserControl is switched only once the named
        /// heatMapItems part exists, so a value set before InitializeComponent has built the tree
        /// is not copied there by this callback.
        /// </summary>
        private static void OnModelSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as HeatMap;
            if (control?.heatMapItems == null)
                return;

            control.HeatMapUserControl.DataContext = e.NewValue;
        }


        public event StartDragAndDropHandler StartDragAndDrop;
        /// <summary>
        /// These three events start with empty handlers so they can be raised without a null check;
        /// StartDragAndDrop has none and is raised through ?.Invoke instead.
        /// </summary>
        public event Action<string> PanelMouseDoubleClick = _ => { };
        public event Action<string, string> ItemPositionUpdate = (name, positionChangedSymbolName) => { };
        public event Action<string> HideSelectedSymbol = _ => { };


        public HeatMap()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only the left button counts, and the handler acts only when the sender is a HeatMap; the
        /// raised name may be null when the panel has no Symbol.
        /// </summary>
        private void heatMapItems_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left)
                return;

            var heatmap = sender as HeatMap;
            if (heatmap != null)
            {
                var symbolPanel = heatmap.GetSymbolPanelByMousePosition(e.GetPosition);
                if (symbolPanel != null)
                    PanelMouseDoubleClick(symbolPanel.Symbol?.UniqueName);
            }
        }

        /// <summary>
        /// Pressing on a panel selects it and puts the context menu into per-symbol mode; pressing
        /// on empty space clears that mode but leaves SymbolSelected unchanged.
        /// </summary>
        private void heatMapItems_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var heatmap = sender as HeatMap;
            if (heatmap != null)
            {
                var symbolPanel = heatmap.GetSymbolPanelByMousePosition(e.GetPosition);

                if (symbolPanel != null)
                {
                    this.ModelSource.SymbolSelected = symbolPanel.Symbol?.UniqueName;
                    this.ModelSource.IsContextMenuForSymbol = true;
                    this.ModelSource.ContextMenuDisplaySymbolName = symbolPanel.Symbol?.DisplayName;
                }
                else
                {
                    this.ModelSource.IsContextMenuForSymbol = false;
                    this.ModelSource.ContextMenuDisplaySymbolName = string.Empty;
                }
            }
        }

        /// <summary>
        /// Auto-scrolls while dragging. A pointer within 30 units of the top scrolls up by 20. A
        /// pointer within 30 units of the bottom, plus the horizontal scrollbar height when that
        /// bar is visible, scrolls down by 20. For example, with ActualHeight 400 and no horizontal
        /// bar, any Y above 370 scrolls down.
        /// </summary>
        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);

            var scrollViewer = this.GetFirstVisualChild<ScrollViewer>();
            if (scrollViewer == null)
                return;

            const double scrollArea = 30;
            const double scrollStep = 20;

            var verticalPosition = e.GetPosition(this).Y;
            var scrollbarHeight = scrollViewer.ComputedHorizontalScrollBarVisibility == Visibility.Visible
                ? SystemParameters.ScrollHeight
                : 0;

            if (verticalPosition < scrollArea)
            {
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - scrollStep);
            }
            else
            {
                if (this.ActualHeight - verticalPosition < scrollArea + scrollbarHeight)
                {
                    scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + scrollStep);
                }
            }

            // The cursor shows Move only when a SymbolPanel or CompactSymbolPanel payload is over
            // an actual panel; everywhere else it shows None.
            e.Effects = DragDropEffects.None;

            if (e.Data.GetDataPresent("Object"))
            {
                if ((e.Data.GetData("Object") is SymbolPanel || e.Data.GetData("Object") is CompactSymbolPanel))
                {
                    SymbolPanelViewModel draggedOverSymbol = this.GetSymbolPanelByMousePosition(e.GetPosition);

                    if (draggedOverSymbol != null)
                        e.Effects = DragDropEffects.Move;
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// Reordering is allowed only in the favorites group and needs both the drag payload and
        /// its symbol name as string data.
        /// </summary>
        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);

            if (e.Data.GetDataPresent("Object"))
            {
                if ((e.Data.GetData("Object") is SymbolPanel || e.Data.GetData("Object") is CompactSymbolPanel) && e.Data.GetDataPresent(DataFormats.StringFormat))
                {
                    string movedItemSymbolName = (string)e.Data.GetData(DataFormats.StringFormat);
                    if (!string.IsNullOrEmpty(movedItemSymbolName))
                    {
                        var movedItemIndex = ModelSource.GetItemIndexBySymbolName(movedItemSymbolName);
                        var toSymbol = this.GetSymbolPanelByMousePosition(e.GetPosition);

                        if (toSymbol != null && ModelSource.IsFavoritesSymbolGroup)
                        {
                            var toSymbolIndex = ModelSource.GetItemIndexBySymbolName(toSymbol.Symbol?.UniqueName);
                            // Dropping an item on itself, or naming a symbol the view model cannot
                            // find (negative index), changes nothing.
                            if (movedItemIndex >= 0 && toSymbolIndex >= 0 && movedItemIndex != toSymbolIndex)
                            {
                                ModelSource.MoveItemToIndex(movedItemSymbolName, toSymbolIndex);

                                // After the move, the symbol just before the item's new position
                                // is reported as its new neighbour. When the item lands at index
                                // 0, the lookup asks for index -1.
                                var currentMovedItemIndex = ModelSource.GetItemIndexBySymbolName(movedItemSymbolName);
                                var newLocationSymbol =
                                    ModelSource.GetSymbolNameByItemIndex((currentMovedItemIndex - 1));

                                ItemPositionUpdate(movedItemSymbolName, newLocationSymbol);
                            }

                            // The drop is marked handled whenever it lands on a panel in
                            // favorites, even if no move took place.
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keys pressed with any modifier are ignored. System keys are read from SystemKey so they
        /// match the cases below.
        /// </summary>
        private void heatMapItems_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyboardDevice.Modifiers != ModifierKeys.None)
                return;

            var keyDown = e.Key == Key.System ? e.SystemKey : e.Key;
            switch (keyDown)
            {
                case Key.Enter:
                    if (ModelSource.SymbolSelected != null)
                    {
                        PanelMouseDoubleClick(ModelSource.SymbolSelected);
                        e.Handled = true;
                    }
                    break;
                // The name is captured before the selection moves. The selection then shifts
                // right, or left if it cannot go right, and only then is the original symbol
                // hidden.
                case Key.Space:
                    var symbolToHide = ModelSource.SymbolSelected;

                    if (!ModelSource.TryToMoveSelectedSymbolRightLeft(1))
                    {
                        ModelSource.TryToMoveSelectedSymbolRightLeft(-1);
                    }

                    HideSelectedSymbol(symbolToHide);
                    SetFocusToSelectedSymbol();

                    e.Handled = true;
                    break;
                case Key.Right:
                    ModelSource.TryToMoveSelectedSymbolRightLeft(1);
                    SetFocusToSelectedSymbol();

                    e.Handled = true;
                    break;

                case Key.Left:
                    ModelSource.TryToMoveSelectedSymbolRightLeft(-1);
                    SetFocusToSelectedSymbol();

                    e.Handled = true;
                    break;
                case Key.Down:
                    // Vertical moves receive the items control itself, unlike the left and right
                    // moves.
                    ModelSource.TryToMoveSelectedSymbolUpDown(heatMapItems, false);
                    SetFocusToSelectedSymbol();

                    e.Handled = true;
                    break;
                case Key.Up:
                    ModelSource.TryToMoveSelectedSymbolUpDown(heatMapItems,true);
                    SetFocusToSelectedSymbol();

                    e.Handled = true;
                    break;
            }
        }

        public void OpenSettingsDialogForSymbol(string symbolName)
        {
            ModelSource.OnShowHeatMapSettingsRequest(symbolName);
        }

        /// <summary>
        /// Scrolls the selected panel's container into view without setting keyboard focus. Nothing
        /// happens when the item has no generated container.
        /// </summary>
        private void SetFocusToSelectedSymbol()
        {
            var symbolToSelect = ModelSource.GetSymbolPanelViewModelBySymbolName(ModelSource.SymbolSelected);
            var container = heatMapItems.ItemContainerGenerator.ContainerFromItem(symbolToSelect) as ContentPresenter;

            if (container != null)
            {
                container.BringIntoView();
            }
        }

        /// <summary>
        /// Passes a panel's drag start on to this control's subscribers; it does nothing when there
        /// are none.
        /// </summary>
        private void SymbolPanel_OnStartDragAndDrop(object obj)
        {
            StartDragAndDrop?.Invoke(obj);
        }

        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
        {
            // When UI automation is turned off, returning null gives the control no automation
            // peer.
            if (!Constants.EnableUiAutomation)
            {
                return null;
            }

            return base.OnCreateAutomationPeer();
        }
    }
}
