/*
 * A user control that shows a grid of symbol panels and drives their selection, keyboard
 * navigation, context-menu target and drag reordering through the view model assigned to
 * ModelSource. ModelSource.SymbolSelected is the shared state: mouse clicks set it, arrow and
 * Delete keys move it, and SetFocusToSelectedSymbol scrolls its panel into view. Dragging
 * auto-scrolls near the top and bottom edges. A drop reorders panels only in the favorites group,
 * then reports the moved symbol and its new predecessor through ItemPositionUpdate.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Keyboard = System.Windows.Input.Keyboard;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.ControlsLibrary.OctPanel.ViewModels;
using ZalraVo.Terminal.ControlsLibrary.OctPanel.Views;
using ZalraVo.Terminal.OctPanels.ViewModels;

namespace ZalraVo.Terminal.OctPanels.Views
{
    /// <summary>
    /// Interaction logic for OctPanels.xaml
    /// </summary>
    public partial class OctPanels : UserControl
    {
        #region Dependency Properties

        /// <summary>
        /// The change callback copies each new value into the DataContext of the inner
        /// OctPanelsUserControl element, so its bindings follow this property.
        /// </summary>
        public static readonly DependencyProperty ModelSourceProperty =
            DependencyProperty.Register(
                "ModelSource",
                typeof(OctPanelsViewModel),
                typeof(OctPanels),
                new PropertyMetadata(null, OnModelSourcePropertyChanged));

        public OctPanelsViewModel ModelSource
        {
            get { return (OctPanelsViewModel)GetValue(ModelSourceProperty); }
            set { SetValue(ModelSourceProperty, value); }
        }

        #endregion

        #region Events

        /// <summary>
        /// Both events start with an empty delegate, so Invoke runs without a null check even when
        /// nothing has subscribed.
        /// </summary>
        public event Action<string, string> ItemPositionUpdate = delegate { };
        public event Action<string> HideSelectedSymbol = delegate { };

        #endregion Events

        #region Constructor

        public OctPanels()
        {
            InitializeComponent();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// A click on a panel selects its symbol and targets the context menu at it. A click
        /// elsewhere only switches the menu to its non-symbol form and leaves the current selection
        /// unchanged.
        /// </summary>
        private void OctPanels_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is OctPanels octPanels)
            {
                var panel = octPanels.GetSymbolPanelByMousePosition(e.GetPosition);
                if (panel != null)
                {
                    ModelSource.SymbolSelected = panel.Symbol?.UniqueName;
                    ModelSource.IsContextMenuForSymbol = true;
                    ModelSource.ContextMenuDisplaySymbolName = panel.Symbol?.DisplayName;
                }
                else
                {
                    ModelSource.IsContextMenuForSymbol = false;
                    ModelSource.ContextMenuDisplaySymbolName = string.Empty;
                }
            }
        }

        /// <summary>
        /// Only unmodified keys are handled. While the selected panel's volume combobox has focus,
        /// every key is left to the combobox.
        /// </summary>
        private void OctPanels_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (IsFocusInCombobox)
                return;

            if (Keyboard.Modifiers == ModifierKeys.None)
            {
                // Keys routed as system keys report the real key in SystemKey, so it is read from
                // there.
                Key key = e.Key == Key.System ? e.SystemKey : e.Key;
                switch (key)
                {
                    case Key.Enter:
                        // With nothing selected, Enter is not marked handled and keeps routing.
                        if (ModelSource.SymbolSelected != null)
                        {
                            this.ModelSource.OnTopPanelDoubleClicked();
                            e.Handled = true;
                        }
                        break;

                    case Key.Delete:
                        // The name is captured first because SelectSymbolRightLeft changes
                        // SymbolSelected. Selection moves right, or left when moving right returns
                        // false, for example when the last panel is selected. The captured symbol
                        // is then hidden.
                        var now = ModelSource.SymbolSelected;
                        if (!ModelSource.SelectSymbolRightLeft(1))
                            ModelSource.SelectSymbolRightLeft(-1);

                        HideSelectedSymbol.Invoke(now);
                        SetFocusToSelectedSymbol();
                        e.Handled = true;
                        break;

                    case Key.Right:
                        ModelSource.SelectSymbolRightLeft(1);
                        SetFocusToSelectedSymbol();
                        e.Handled = true;
                        break;

                    case Key.Left:
                        ModelSource.SelectSymbolRightLeft(-1);
                        SetFocusToSelectedSymbol();
                        e.Handled = true;
                        break;

                    case Key.Up:
                        ModelSource.SelectedSymbolUpDown(this.OctItems, false);
                        SetFocusToSelectedSymbol();
                        e.Handled = true;
                        break;

                    case Key.Down:
                        ModelSource.SelectedSymbolUpDown(this.OctItems, true);
                        SetFocusToSelectedSymbol();
                        e.Handled = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Looks up the TradePanel2 whose unique name matches the selection. Any exception is
        /// swallowed and reported as no focus.
        /// </summary>
        bool IsFocusInCombobox
        {
            get
            {
                try
                {
                    var tp = OctItems.FindVisualChildren<TradePanel2>().Find(s => s.UniqueSymbolName == ModelSource.SymbolSelected);
                    if (tp != null)
                        return tp.IsVolumeComboboxHasAnyFocus;
                }
                catch
                {
                }

                return false;
            }
        }

        /// <summary>
        /// Scrolls 20 units per drag-over event while the pointer is within 30 units of an edge.
        /// Example: with height 400 and a visible horizontal scrollbar of height 17, the bottom
        /// zone starts where 400 - Y &lt; 47, that is Y &gt; 353.
        /// </summary>
        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            var scrollViewer = this.GetFirstVisualChild<ScrollViewer>();
            if (scrollViewer == null)
                return;

            var scrollMargin = 30;
            var scrollSize = 20;
            var position = e.GetPosition(this);
            var horScrollbarSize = scrollViewer.ComputedHorizontalScrollBarVisibility == Visibility.Visible
                ? SystemParameters.ScrollHeight
                : 0;
            if (position.Y < scrollMargin)
            {
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - scrollSize);
            }
            else if (this.ActualHeight - position.Y < scrollMargin + horScrollbarSize)
            {
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + scrollSize);
            }

            // The effect defaults to None, so a drag shows Move only when it carries a TradePanel2
            // and is over a visible panel.
            e.Effects = DragDropEffects.None;
            if (e.Data.GetDataPresent("Object") && e.Data.GetData("Object") is TradePanel2
                && this.GetSymbolPanelByMousePosition(e.GetPosition) != null)
            {
                e.Effects = DragDropEffects.Move;
            }

            e.Handled = true;
        }

        /// <summary>
        /// A drop needs both the TradePanel2 object and the dragged symbol name as a string.
        /// Reordering happens only in the favorites group, over a panel, when both indexes were
        /// found (non-negative) and differ.
        /// </summary>
        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
            if (e.Data.GetDataPresent("Object") && e.Data.GetData("Object") is TradePanel2
                && e.Data.GetDataPresent(DataFormats.StringFormat))
            {
                var draggedSymbol = (string)e.Data.GetData(DataFormats.StringFormat);
                if (!string.IsNullOrEmpty(draggedSymbol))
                {
                    var draggedIndex = ModelSource.GetItemIndexBySymbolName(draggedSymbol);
                    var targetPanel = this.GetSymbolPanelByMousePosition(e.GetPosition);
                    if (targetPanel != null && ModelSource.IsFavoritesSymbolGroup)
                    {
                        var targetIndex = ModelSource.GetItemIndexBySymbolName(targetPanel.Symbol?.UniqueName);
                        if (draggedIndex >= 0 && targetIndex >= 0 && draggedIndex != targetIndex)
                        {
                            ModelSource.MoveItemToIndex(draggedSymbol, targetIndex);
                            // The index is read again after the move instead of being taken as
                            // targetIndex. The symbol at the index just before it is sent as the
                            // predecessor.
                            var newIndex = ModelSource.GetItemIndexBySymbolName(draggedSymbol);
                            var prevSymbolName = ModelSource.GetSymbolNameByItemIndex(newIndex - 1);
                            ItemPositionUpdate.Invoke(draggedSymbol, prevSymbolName);
                        }

                        // Any drop onto a panel in the favorites group is marked handled, even
                        // when no move took place.
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the selected name to its panel view model and then to its container. If no
        /// container exists for that item, nothing scrolls. BringIntoView only scrolls the panel
        /// into view and does not move keyboard focus.
        /// </summary>
        private void SetFocusToSelectedSymbol()
        {
            var panelInfo = ModelSource.GetSymbolPanelViewModelBySymbolName(ModelSource.SymbolSelected);
            var panelPresenter = this.OctItems.ItemContainerGenerator.ContainerFromItem(panelInfo) as ContentPresenter;
            panelPresenter?.BringIntoView();
        }

        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
        {
            // Returning null gives this control no automation peer while UI automation is switched
            // off.
            if (!Constants.EnableUiAutomation)
                return null;

            return base.OnCreateAutomationPeer();
        }

        #endregion

        #region Static Function
        private static void OnModelSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is OctPanels octPanels)
            {
                // The change is ignored while the named elements are not yet connected, for
                // example before InitializeComponent has run.
                if (octPanels.OctItems == null)
                    return;

                octPanels.OctPanelsUserControl.DataContext = e.NewValue;
            }
        }
        #endregion Static Functions
    }
}
