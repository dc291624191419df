/*
 * A WPF control that shows quote symbols in a DataGrid and adds type-ahead search, drag-and-drop
 * reordering, custom sorting and column-width setup. The bound SymbolsGridViewModel becomes the
 * inner grid's DataContext and holds the symbol collection, its lock, the selection and profile
 * saving. A drop reorders that collection in place and a sort replaces it with a sorted copy; both
 * then save the profile and raise SymbolsOrderUpdate. Keys from the grid or the find box feed one
 * static search context, and a one-shot timer can clear it later from a thread-pool thread.
 */
namespace ZalraVo.Terminal.SymbolsGrid
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows;
    using System.ComponentModel;
    using System.Threading;
    using System.Windows.Media;
    using System.Windows.Threading;
    using ZalraVo.Terminal.Common;
    using ZalraVo.Terminal.Common.Delegates;
    using ZalraVo.Terminal.Common.Extensions;
    using ZalraVo.Terminal.SymbolsGrid.ViewModels;
    using ZalraVo.Terminal.SymbolsGrid;
    using Settings.Configs;

    /// <summary>
    /// Interaction logic for SymbolsGrid.xaml
    /// </summary>
    public partial class SymbolsGrid : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// One-shot timer that clears the search context. It is created stopped and is armed for
        /// 3000 ms by FindSymbol when the search box is neither shown nor auto-shown.
        /// </summary>
        private readonly Timer _clearSearchContextTimer;
        /// <summary>
        /// Minimum column width used whenever auto-arrange is off, and for columns that
        /// SetColumnWidths does not recognise.
        /// </summary>
        private static readonly double DefaultMinColumnWidth = 20;
        /// <summary>
        /// Holds the typed mask, the row position of the last match and the matched symbol. It is
        /// static, so every SymbolsGrid instance reads and writes the same search state.
        /// </summary>
        private static readonly SearchSymbolContext SearchContext = new(0, null, null);
        /// <summary>
        /// Timer callback. The state is the SymbolsGrid passed in the constructor, so that
        /// instance's search box is refreshed after the shared context is cleared.
        /// </summary>
        private static readonly TimerCallback ClearSearchContext = state =>
        {
            lock (SearchContext)
            {
                SearchContext.Clear();
                // This runs on a thread-pool thread, so UpdateSearchBox posts its UI work through
                // the Dispatcher rather than touching controls here.
                if(state is SymbolsGrid symbols)
                    symbols.UpdateSearchBox(false, SearchContext);
            }
        };

        #region Images
        /// <summary>
        /// The image and brush properties are plain CLR properties. Their Category and Description
        /// attributes only group and label them in a designer property grid.
        /// </summary>
        [Category("Symbols Grid")]
        [Description("Lowering image")]
        public ImageSource ImageLow { get; set; }

        [Category("Symbols Grid")]
        [Description("Raising image")]
        public ImageSource ImageHigh { get; set; }

        [Category("Symbols Grid")]
        [Description("Staying image")]
        public ImageSource ImageStay { get; set; }

        [Category("Symbols Grid")]
        [Description("Symbol image")]
        public ImageSource ImageSymbol { get; set; }

        [Category("Symbols Grid")]
        [Description("Add symbol image")]
        public ImageSource ImageAddSymbol { get; set; }
        #endregion

        #region Colors fot text
        [Category("Symbols Grid")]
        [Description("Lowering text color")]
        public Brush TextColorLow { get; set; }

        [Category("Symbols Grid")]
        [Description("Raising text color")]
        public Brush TextColorHigh { get; set; }

        [Category("Symbols Grid")]
        [Description("Staying text color")]
        public Brush TextColorStay { get; set; }

        [Category("Symbols Grid")]
        [Description("Last Buy text color")]
        public Brush TextColorBuy { get; set; }

        [Category("Symbols Grid")]
        [Description("Last Sell text color")]
        public Brush TextColorSell { get; set; }
        #endregion

        #region ModelSource

        /// <summary>
        /// Whenever ModelSource is assigned, its view model is pushed into the inner DataGrid's
        /// DataContext by the change callback.
        /// </summary>
        public static readonly DependencyProperty ModelSourceProperty =
            DependencyProperty.Register("ModelSource", typeof(SymbolsGridViewModel), typeof(SymbolsGrid),
                new PropertyMetadata(null, OnModelSourcePropertyChanged));

        private static void OnModelSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var symbolsGridControl = d as SymbolsGrid;
            // The inner grid field is null until InitializeComponent has run, so a value set
            // before that is not copied to DataContext.
            if (symbolsGridControl == null || symbolsGridControl.symbolsGrid == null)
                return;
            symbolsGridControl.symbolsGrid.DataContext = e.NewValue;
        }

        public SymbolsGridViewModel ModelSource
        {
            get { return (SymbolsGridViewModel)GetValue(ModelSourceProperty); }
            set { SetValue(ModelSourceProperty, value); }
        }
        #endregion

        public delegate void SymbolEventHandler(object sender, SymbolEventArgs e);
        /// <summary>
        /// Each event starts with an empty delegate, so it can be raised without a null check even
        /// when nobody has subscribed.
        /// </summary>
        public event SymbolSelectedEventHandler SymbolSelected = delegate { };
        public event Action<string> SymbolMouseDoubleClick = delegate { };
        public event Action<string, int> SymbolsOrderUpdate = delegate { };
        public event Action<string> HideSelectedSymbol = delegate { };
        public event StartDragAndDropHandler StartDragAndDrop = delegate { };

        /// <summary>
        /// Row index under the mouse at the last press, or -1 when no row was hit. The drop handler
        /// reads it and then resets it.
        /// </summary>
        private int _sourceIndex = -1;

        public SymbolsGrid()
        {
            InitializeComponent();
            // Infinite due time and period keep the timer idle until FindSymbol calls Change on
            // it.
            _clearSearchContextTimer = new Timer(ClearSearchContext, this, Timeout.Infinite, Timeout.Infinite);
            // Every paste into the find box is cancelled, so its text only changes through key
            // handling that goes through the search context.
            DataObject.AddPastingHandler(textBoxFind, PastingEventHandler);
        }

        private void PastingEventHandler(object sender, DataObjectPastingEventArgs e)
        {
            e.CancelCommand();
        }

        private void RowMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if(e.ChangedButton != MouseButton.Left)
                return;
            if ((sender as DataGrid)?.SelectedItem is not SymbolsItemViewModel item)
                return;
            // IsContextMenuForSymbol is set by symbolsGrid_PreviewMouseDown, so a double-click
            // only raises the event when the press landed on a row.
            if (!ModelSource.IsContextMenuForSymbol)
                return;
            SymbolMouseDoubleClick(item.Symbol?.UniqueName);
        }

        public bool CanUserSortColumns
        {
            get { return symbolsGrid.CanUserSortColumns; }
            set { symbolsGrid.CanUserSortColumns = value; }
        }

        public void SetItemSource(ObservableCollection<SymbolsItemViewModel> source)
        {
            symbolsGrid.ItemsSource = source;
        }

        /// <summary>
        /// Sets Width and MinWidth for each column, matched by SortMemberPath. With autoArr the
        /// sizes come from the auto-arrange constants. Otherwise the stored width is used, with a
        /// 20 px minimum. For example, autoArr false and a stored Bid width of 120 px gives Width
        /// 120 and MinWidth 20. Unknown columns get the default minimum and the Symbol column's
        /// width.
        /// </summary>
        public void SetColumnWidths(QuotesSymbolsColumns clmns, bool autoArr)
        {
            try
            {
                foreach (var column in symbolsGrid.Columns)
                {
                    (var minWidth, var width) = column.SortMemberPath switch
                    {
                        "SymbolName" => (GetColumnMinWidth(autoArr, QuotesSymbolsColumns.SymbolColumnAutoArrangeWidth),
                            GetColumnWidth(autoArr, QuotesSymbolsColumns.SymbolColumnAutoArrangeWidth, clmns.Symbol.ColumnWidth)),
                        "BestBid" => (GetColumnMinWidth(autoArr, QuotesSymbolsColumns.BidColumnAutoArrangeWidth),
                            GetColumnWidth(autoArr, QuotesSymbolsColumns.BidColumnAutoArrangeWidth, clmns.Bid.ColumnWidth)),
                        "BestAsk" => (GetColumnMinWidth(autoArr, QuotesSymbolsColumns.AskColumnAutoArrangeWidth),
                            GetColumnWidth(autoArr, QuotesSymbolsColumns.AskColumnAutoArrangeWidth, clmns.Ask.ColumnWidth)),
                        "TimeStr" => (GetColumnMinWidth(autoArr, QuotesSymbolsColumns.TimeColumnAutoArrangeWidth),
                            GetColumnWidth(autoArr, QuotesSymbolsColumns.TimeColumnAutoArrangeWidth, clmns.Time.ColumnWidth)),
                        "Spread" => (GetColumnMinWidth(autoArr, QuotesSymbolsColumns.SpreadColumnAutoArrangeWidth),
                            GetColumnWidth(autoArr, QuotesSymbolsColumns.SpreadColumnAutoArrangeWidth, clmns.Spread.ColumnWidth)),
                        "HighBid" => (GetColumnMinWidth(autoArr, QuotesSymbolsColumns.HighBidColumnAutoArrangeWidth),
                            GetColumnWidth(autoArr, QuotesSymbolsColumns.HighBidColumnAutoArrangeWidth, clmns.HighBid.ColumnWidth)),
                        "LowBid" => (GetColumnMinWidth(autoArr, QuotesSymbolsColumns.LowBidColumnAutoArrangeWidth),
                            GetColumnWidth(autoArr, QuotesSymbolsColumns.LowBidColumnAutoArrangeWidth, clmns.LowBid.ColumnWidth)),
                        "OpenBid" => (GetColumnMinWidth(autoArr, QuotesSymbolsColumns.OpenBidColumnAutoArrangeWidth),
                            GetColumnWidth(autoArr, QuotesSymbolsColumns.OpenBidColumnAutoArrangeWidth, clmns.OpenBid.ColumnWidth)),
                        "CloseBid" => (GetColumnMinWidth(autoArr, QuotesSymbolsColumns.CloseBidColumnAutoArrangeWidth),
                            GetColumnWidth(autoArr, QuotesSymbolsColumns.CloseBidColumnAutoArrangeWidth, clmns.CloseBid.ColumnWidth)),
                        "HighAsk" => (GetColumnMinWidth(autoArr, QuotesSymbolsColumns.HighAskColumnAutoArrangeWidth),
                            GetColumnWidth(autoArr, QuotesSymbolsColumns.HighAskColumnAutoArrangeWidth, clmns.HighAsk.ColumnWidth)),
                        "LowAsk" => (GetColumnMinWidth(autoArr, QuotesSymbolsColumns.LowAskColumnAutoArrangeWidth),
                            GetColumnWidth(autoArr, QuotesSymbolsColumns.LowAskColumnAutoArrangeWidth, clmns.LowAsk.ColumnWidth)),
                        "OpenAsk" => (GetColumnMinWidth(autoArr, QuotesSymbolsColumns.OpenAskColumnAutoArrangeWidth),
                            GetColumnWidth(autoArr, QuotesSymbolsColumns.OpenAskColumnAutoArrangeWidth, clmns.OpenAsk.ColumnWidth)),
                        "CloseAsk" => (GetColumnMinWidth(autoArr, QuotesSymbolsColumns.CloseAskColumnAutoArrangeWidth),
                            GetColumnWidth(autoArr, QuotesSymbolsColumns.CloseAskColumnAutoArrangeWidth, clmns.CloseAsk.ColumnWidth)),
                        "ChangeBid" => (GetColumnMinWidth(autoArr, QuotesSymbolsColumns.ChangeBidColumnAutoArrangeWidth),
                            GetColumnWidth(autoArr, QuotesSymbolsColumns.ChangeBidColumnAutoArrangeWidth, clmns.ChangeBid.ColumnWidth)),
                        "BestBidVolume" => (GetColumnMinWidth(autoArr, QuotesSymbolsColumns.BidVolumeColumnAutoArrangeWidth),
                            GetColumnWidth(autoArr, QuotesSymbolsColumns.BidVolumeColumnAutoArrangeWidth, clmns.BidVolume.ColumnWidth)),
                        "BestAskVolume" => (GetColumnMinWidth(autoArr, QuotesSymbolsColumns.AskVolumeColumnAutoArrangeWidth),
                            GetColumnWidth(autoArr, QuotesSymbolsColumns.AskVolumeColumnAutoArrangeWidth, clmns.AskVolume.ColumnWidth)),
                        "LastTime" => (GetColumnMinWidth(autoArr, QuotesSymbolsColumns.LastTimeColumnAutoArrangeWidth),
                            GetColumnWidth(autoArr, QuotesSymbolsColumns.LastTimeColumnAutoArrangeWidth, clmns.LastTime.ColumnWidth)),
                        "LastPrice" => (GetColumnMinWidth(autoArr, QuotesSymbolsColumns.LastPriceColumnAutoArrangeWidth),
                            GetColumnWidth(autoArr, QuotesSymbolsColumns.LastPriceColumnAutoArrangeWidth, clmns.LastPrice.ColumnWidth)),
                        "LastVolume" => (GetColumnMinWidth(autoArr, QuotesSymbolsColumns.LastVolumeColumnAutoArrangeWidth),
                            GetColumnWidth(autoArr, QuotesSymbolsColumns.LastVolumeColumnAutoArrangeWidth, clmns.LastVolume.ColumnWidth)),
                        "HighLastPrice" => (GetColumnMinWidth(autoArr, QuotesSymbolsColumns.HighLastPriceColumnAutoArrangeWidth),
                            GetColumnWidth(autoArr, QuotesSymbolsColumns.HighLastPriceColumnAutoArrangeWidth, clmns.HighLastPrice.ColumnWidth)),
                        "LowLastPrice" => (GetColumnMinWidth(autoArr, QuotesSymbolsColumns.LowLastPriceColumnAutoArrangeWidth),
                            GetColumnWidth(autoArr, QuotesSymbolsColumns.LowLastPriceColumnAutoArrangeWidth, clmns.LowLastPrice.ColumnWidth)),
                        "DailyVolume" => (GetColumnMinWidth(autoArr, QuotesSymbolsColumns.DailyVolumeColumnAutoArrangeWidth),
                            GetColumnWidth(autoArr, QuotesSymbolsColumns.DailyVolumeColumnAutoArrangeWidth, clmns.DailyVolume.ColumnWidth)),
                        "MarginCurrency" => (GetColumnMinWidth(autoArr, QuotesSymbolsColumns.MarginCurrencyColumnAutoArrangeWidth),
                            GetColumnWidth(autoArr, QuotesSymbolsColumns.MarginCurrencyColumnAutoArrangeWidth, clmns.MarginCurrency.ColumnWidth)),
                        "ProfitCurrency" => (GetColumnMinWidth(autoArr, QuotesSymbolsColumns.ProfitCurrencyColumnAutoArrangeWidth),
                            GetColumnWidth(autoArr, QuotesSymbolsColumns.ProfitCurrencyColumnAutoArrangeWidth, clmns.ProfitCurrency.ColumnWidth)),
                        "SentimentBuyers" => (GetColumnMinWidth(autoArr, QuotesSymbolsColumns.SentimentIndicatorColumnAutoArrangeWidth),
                            GetColumnWidth(autoArr, QuotesSymbolsColumns.SentimentIndicatorColumnAutoArrangeWidth, clmns.SentimentIndicator.ColumnWidth)),
                        _ => (DefaultMinColumnWidth, GetColumnWidth(autoArr, QuotesSymbolsColumns.SymbolColumnAutoArrangeWidth, clmns.Symbol.ColumnWidth)),
                    };

                    // Any exception from the switch or the assignments ends the loop in the empty
                    // catch below, so the remaining columns keep their previous widths.
                    column.Width = width;
                    column.MinWidth = minWidth;
                }
            }
            catch { /* ignored */ }
        }

        private static double GetColumnMinWidth(bool autoArr, DataGridColumnAutoArrangeWidth autoArrangeWidth)
        {
            // In auto-arrange mode the constant's MinLengthInPixels must have a value; the
            // null-forgiving Value access throws otherwise.
            return autoArr ? autoArrangeWidth.MinLengthInPixels!.Value : DefaultMinColumnWidth;
        }

        private static DataGridLength GetColumnWidth(bool autoArr, DataGridColumnAutoArrangeWidth autoArrangeWidth, DataGridLength widthInPixels)
        {
            // With auto-arrange the constant's length is returned. A stored star width is replaced
            // by the constant's pixel minimum (a double converted to a DataGridLength). Any other
            // stored width is returned unchanged.
            if (autoArr)
                return autoArrangeWidth.Length;
            else if (widthInPixels.IsStar)
                return autoArrangeWidth.MinLengthInPixels!.Value;
            else
                return widthInPixels;
        }

        private void RowSelected(object sender, RoutedEventArgs e)
        {
        }

        private void symbolsGrid_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {

        }

        #region search

        /// <summary>
        /// Shows or hides the find box and always starts a fresh search by clearing the shared
        /// context first.
        /// </summary>
        public void ShowSearchBox(bool show)
        {
            gridFind.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
            SearchContext.Clear();
            UpdateSearchBox(show, SearchContext);
            if (show)
                textBoxFind.Focus();
        }

        /// <summary>
        /// All UI changes are posted at Normal priority, so this can be called from the timer's
        /// thread-pool callback. The box's visibility is only changed when the view model keeps it
        /// hidden by default but allows auto-show. A null context empties both text boxes.
        /// Otherwise the mask goes into the box, the matched symbol into the hint, and the caret
        /// moves to the end.
        /// </summary>
        private void UpdateSearchBox(bool enable, SearchSymbolContext context)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (ModelSource != null && !ModelSource.SearchBoxVisible && ModelSource.SearchBoxAutoShow)
                    gridFind.Visibility = enable ? Visibility.Visible : Visibility.Collapsed;
                if (context == null)
                {
                    textBoxFind.Text = string.Empty;
                    textBoxFindHint.Text = string.Empty;
                }
                else
                {
                    textBoxFind.Text = context.Mask;
                    textBoxFindHint.Text = context.Symbol;
                    textBoxFind.CaretIndex = textBoxFind.Text.Length;
                }
            }), DispatcherPriority.Normal);
        }

        /// <summary>
        /// Passes a null context so both the find box and the hint are emptied, not just the shared
        /// state.
        /// </summary>
        public void ClearSearchBox(bool focus = true)
        {
            SearchContext.Clear();
            UpdateSearchBox(false, null);
            if (focus)
                SetFocusToSelectedSymbol();
        }

        /// <summary>
        /// Handles keys for the grid and, forwarded, for the find box. Only unmodified or Shift
        /// keys are processed. On the grid itself Enter opens the selected symbol and Delete hides
        /// it. Every other key updates the search context. Enter and Escape end the search, Up and
        /// Down move the selection, and other accepted keys run a search.
        /// </summary>
        private void symbolsGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.Modifiers != ModifierKeys.None
                && Keyboard.Modifiers != ModifierKeys.Shift) return;

            // When called from textBoxFind_PreviewKeyDown the sender is the TextBox, so Enter and
            // Delete fall through to the search handling instead.
            if (sender is DataGrid)
            {
                var key = e.Key == Key.System ? e.SystemKey : e.Key;
                switch (key)
                {
                    case Key.Enter:
                        if (ModelSource.SelectedSymbolItem != null)
                        {
                            SymbolMouseDoubleClick(ModelSource.SelectedSymbolItem.Symbol.UniqueName);
                        }
                        return;
                    case Key.Delete:
                        if (ModelSource.SelectedSymbolItem != null)
                        {
                            HideSelectedSymbol(ModelSource.SelectedSymbolItem.Symbol.UniqueName);
                        }
                        return;
                }
            }

            try
            {
                // A copy of the context before the key is applied, used to retry or roll back when
                // the new mask matches nothing.
                var prev = new SearchSymbolContext(SearchContext);
                bool allowed = false;

                allowed = SearchContext.HandleKey(e.Key);

                if (e.Key == Key.Enter || e.Key == Key.Escape)
                {
                    if (ModelSource != null && !ModelSource.SearchBoxVisible && e.Key == Key.Enter || e.Key == Key.Escape)
                        ClearSearchBox(true);
                    UpdateSearchBox(false, SearchContext);
                    SetFocusToSelectedSymbol();
                    e.Handled = true;
                    return;
                }
                if (e.Key == Key.Up || e.Key == Key.Down)
                {
                    MoveSelectedItem(e.Key);
                    SetFocusToSelectedSymbol();
                    e.Handled = true;
                    return;
                }

                if (!allowed)
                {
                    UpdateSearchBox(false, SearchContext);
                    return;
                }

                if (FindSymbol(SearchContext))
                {
                    UpdateSearchBox(true, SearchContext);
                }
                else
                {
                    // The new mask matched nothing, so the search retries with the previous mask
                    // from the row after the last match. This jumps to the next symbol that still
                    // matches what was typed before.
                    SearchContext.Init(prev.Position + 1, prev.Mask, null);
                    if (FindSymbol(SearchContext))
                    {
                        UpdateSearchBox(true, SearchContext);
                    }
                    else if (gridFind.Visibility != Visibility.Visible)
                    {
                        // The box is hidden and nothing matched, so the search is dropped entirely
                        // without moving focus.
                        ClearSearchBox(false);
                    }
                    else
                    {
                        // The box is visible, so the previous position and mask are restored and
                        // the rejected key is dropped from the text.
                        SearchContext.Init(prev.Position, prev.Mask, null);
                        textBoxFind.Text = SearchContext.Mask;
                    }
                }

                // Shift is left unhandled so the key can still reach the grid's own Shift
                // handling.
                if (Keyboard.Modifiers != ModifierKeys.Shift)
                    e.Handled = true;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Does nothing without a selection; otherwise the view model moves it one item up or down.
        /// </summary>
        private void MoveSelectedItem(Key key)
        {
            if (ModelSource?.SelectedSymbolItem == null)
                return;
            if (key == Key.Up)
                ModelSource.SetPreviousSelectedItem();
            if (key == Key.Down)
                ModelSource.SetNextSelectedItem();
        }

        private void symbolsGrid_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Letters, Backspace, Delete, Escape and other keys go to the grid's search handler. Left,
        /// Right and Insert are left to the TextBox. Home and End only move the caret.
        /// </summary>
        private void textBoxFind_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.Modifiers != ModifierKeys.None
                && Keyboard.Modifiers != ModifierKeys.Shift) return;
            if ((e.Key >= Key.A && e.Key <= Key.Z) || e.Key == Key.Back)
            {
                symbolsGrid_PreviewKeyDown(sender, e);
                e.Handled = true;
                return;
            }

            switch (e.Key)
            {
                case Key.Left:
                case Key.Right:
                case Key.Insert:
                    return;
                case Key.Home:
                    textBoxFind.CaretIndex = 0;
                    e.Handled = true;
                    return;
                case Key.End:
                    textBoxFind.CaretIndex = textBoxFind.Text.Length;
                    e.Handled = true;
                    return;
                case Key.Delete:
                    // Delete cuts the mask at the caret. For example, mask "EURUS" with the caret
                    // at 3 becomes "EUR" before the search runs again.
                    if (SearchContext.Mask.Length > textBoxFind.CaretIndex)
                        SearchContext.Mask = SearchContext.Mask.Substring(0, textBoxFind.CaretIndex);
                    symbolsGrid_PreviewKeyDown(sender, e);
                    textBoxFind.Focus();
                    e.Handled = true;
                    return;
                case Key.Escape:
                    symbolsGrid_PreviewKeyDown(sender, e);
                    textBoxFind.Focus();
                    e.Handled = true;
                    return;
                default:
                    symbolsGrid_PreviewKeyDown(sender, e);
                    e.Handled = true;
                    return;
            }
        }

        private void textBoxFind_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Suppresses the find box's context menu, which would otherwise offer Paste and other
            // editing commands.
            e.Handled = true;
        }

        /// <summary>
        /// Makes the grid's current item the current cell in the first column. This needs at least
        /// one column, or Columns[0] throws.
        /// </summary>
        private void SetFocusToSelectedSymbol()
        {
            symbolsGrid.Focus();
            var cellInfo = new DataGridCellInfo(symbolsGrid.Items.CurrentItem, symbolsGrid.Columns[0]);
            symbolsGrid.CurrentCell = cellInfo;
        }

        /// <summary>
        /// Searches for the first visible row whose name starts with the mask. It scans from the
        /// last match to the end, then wraps from 0 up to where it started. For example, with 10
        /// rows and Position 7 it checks 7 to 9, then 0 to 6. A Position at or past the row count
        /// starts at 0 and makes one pass. It returns false for an empty mask, and always resets
        /// Symbol first.
        /// </summary>
        private bool FindSymbol(SearchSymbolContext context)
        {
            context.Symbol = null;
            if (string.IsNullOrEmpty(context.Mask))
                return false;

            var endIndex = symbolsGrid.Items.Count;
            var startIndex = context.Position < symbolsGrid.Items.Count ? context.Position : 0;
            int i;

            while (true)
            {
                for (i = startIndex; i < endIndex; i++)
                {
                    var item = symbolsGrid.Items[i] as SymbolsItemViewModel;
                    if (item == null || !item.IsVisible || string.IsNullOrEmpty(item.SymbolName))
                        continue;

                    string divideChar = "/";
                    // A mask without a slash is compared against the name with slashes removed, so
                    // "EURU" matches "EUR/USD" through "EURUSD". The name is upper-cased but the
                    // mask is compared as it is.
                    var symbol = context.Mask.Contains(divideChar) ? item.SymbolName.ToUpper() : item.SymbolName.Replace(divideChar, string.Empty).ToUpper();
                    if (symbol.StartsWith(context.Mask))
                    {
                        symbolsGrid.Items.MoveCurrentToPosition(i);
                        symbolsGrid.ScrollIntoView(symbolsGrid.Items.CurrentItem);
                        context.Position = i;
                        context.Symbol = item.SymbolName.ToUpper();
                        var divideCharIndex = item.SymbolName.IndexOf(divideChar);
                        // When the slash was skipped and the mask reaches past it, a slash is
                        // inserted at the same index. For "EUR/USD" the index is 3, so "EURU"
                        // becomes "EUR/U" and the box shows the real spelling.
                        if (divideCharIndex >= 0 && !context.Mask.Contains(divideChar) && context.Mask.Length > divideCharIndex)
                            context.Mask = context.Mask.Insert(divideCharIndex, divideChar);

                        if(ModelSource != null && !ModelSource.SearchBoxAutoShow && !ModelSource.SearchBoxVisible )
                            _clearSearchContextTimer.Change(3000, Timeout.Infinite);

                        return true;
                    }
                }

                // A scan that started at 0 has covered every row, so the search fails. Otherwise a
                // second pass covers the rows before the start.
                if (startIndex == 0)
                    return false;

                endIndex = startIndex;
                startIndex = 0;
            }
        }
        #endregion



        /// <summary>
        /// A press anywhere on the grid ends the search and records the row under the mouse. That
        /// row index decides whether the symbol context menu and double-click apply, and it is the
        /// drag source. A left press also records the start point and dragged item that
        /// DataGridRow_OnMouseMove checks.
        /// </summary>
        private void symbolsGrid_PreviewMouseDown(object sender, MouseEventArgs e)
        {
            ClearSearchBox(false);
            _sourceIndex = symbolsGrid.GetRowIndexByMousePosition(e.GetPosition);
            if (_sourceIndex >= 0)
                ModelSource.IsContextMenuForSymbol = true;
            else
                ModelSource.IsContextMenuForSymbol = false;

            DraggedItem = null;
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                _initialDragPos = e.GetPosition(symbolsGrid);
                var row = symbolsGrid.GetRowItem(_sourceIndex);

                if (row != null)
                {
                    DraggedItem = row.Item as SymbolsItemViewModel;
                }
            }
        }

        #region property belary
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void NotifyPropertyChanged(string prop)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        }
        #endregion


        public static readonly DependencyProperty DraggedItemProperty =
            DependencyProperty.Register(nameof(DraggedItem), typeof(SymbolsItemViewModel), typeof(SymbolsGrid));

        /// <summary>
        /// Mouse position of the left press, relative to the grid; null means no drag can start.
        /// </summary>
        private Point? _initialDragPos;

        public SymbolsItemViewModel DraggedItem
        {
            get => (SymbolsItemViewModel)GetValue(DraggedItemProperty);
            set
            {
                SetValue(DraggedItemProperty, value);
            }
        }

        private void SymbolsGrid_OnMouseEnter(object sender, MouseEventArgs e)
        {
            // Clears the drag state on entry, so only a press made inside the grid, recorded by
            // PreviewMouseDown, can start a drag.
            _initialDragPos = null;
            DraggedItem = null;
        }

        private void DataGridRow_OnMouseMove(object sender, MouseEventArgs e)
        {
            if (!(e.LeftButton == MouseButtonState.Pressed && _initialDragPos != null && DraggedItem != null))
                return;

            var position = e.GetPosition(symbolsGrid);
            Vector diff = _initialDragPos.Value - position;
            // A drag starts only once the pointer has moved past the system drag threshold on
            // either axis from the press point.
            if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
            {
                StartDragAndDrop(DraggedItem.Symbol?.UniqueName);
            }
        }

        /// <summary>
        /// Selects the clicked row in the view model and raises SymbolSelected. The second click of
        /// a double-click (ClickCount above 1) is ignored so it does not select again.
        /// </summary>
        private void LeftMouseDown(object sender, RoutedEventArgs e)
        {
            if ((e as MouseButtonEventArgs)?.ClickCount > 1)
                return;

            if (sender is not DataGridRow row)
                return;

            if (row.Item is not SymbolsItemViewModel item)
                return;

            if (ModelSource != null)
                ModelSource.SelectedSymbolItem = item;

            SymbolSelected(this, new SymbolNameEventArgs { SymbolName = item.Symbol.UniqueName });
        }

        private void SymbolsGrid_OnDrop(object sender, DragEventArgs e)
        {
            var rowIndex = symbolsGrid.GetRowIndexByMousePosition(e.GetPosition);
            // Reorders only when a drag source was recorded, the drop hit a row, and that row
            // differs from the source.
            if (DraggedItem != null && _sourceIndex >= 0 && rowIndex >= 0 && _sourceIndex != rowIndex)
            {
                int itemIndex = -1;
                // The collection is changed under the view model's lock, the same one the sort
                // handler uses.
                lock (ModelSource.GetSymbolsSourceLocker())
                {
                    var source = ModelSource.SymbolsSource;
                    if (source != null)
                    {
                        itemIndex = source.IndexOf(DraggedItem);
                        if (itemIndex >= 0)
                        {
                            // Removing first shifts later items down, then inserting at the target
                            // index leaves the item there. For example, moving from 2 to 5: remove
                            // at 2, then insert at 5, so the item ends up at index 5.
                            source.RemoveAt(itemIndex);
                            source.Insert(rowIndex, DraggedItem);
                        }
                    }
                }

                if (itemIndex >= 0)
                {
                    symbolsGrid.SelectedItem = DraggedItem;
                    ModelSource.SaveProfile();
                    SymbolsOrderUpdate(DraggedItem.Symbol.UniqueName, rowIndex);
                }
            }
            _sourceIndex = -1;

        }

        /// <summary>
        /// Auto-scrolls during a drag. A pointer within 30 px below the column headers scrolls up
        /// by 10. A pointer within 30 px of the bottom edge, plus the horizontal scroll bar's
        /// height when it is visible, scrolls down by 10. For example, with 25 px headers, Y = 40
        /// is under 55 and scrolls up.
        /// </summary>
        private void SymbolsGrid_OnPreviewDragOver(object sender, DragEventArgs e)
        {
            var scrollZoneSize = 30;
            var scrollOffset = 10;
            var scrollViewer = (sender as FrameworkElement)?.GetFirstVisualChild<ScrollViewer>();

            if (scrollViewer == null)
                return;

            double position = e.GetPosition((IInputElement)sender).Y;

            var horizontalScrollBarHeight = scrollViewer.ComputedHorizontalScrollBarVisibility == Visibility.Visible ? SystemParameters.ScrollHeight : 0;
            var dataGridColumnHeadersPresenter = (sender as FrameworkElement)?.GetFirstVisualChild<System.Windows.Controls.Primitives.DataGridColumnHeadersPresenter>();
            // When no headers presenter is found, a 20 px header height is assumed.
            var dataGridColumnHeadersHeight = dataGridColumnHeadersPresenter == null ? 20 : dataGridColumnHeadersPresenter.ActualHeight;

            if (position < scrollZoneSize + dataGridColumnHeadersHeight)
            {
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - scrollOffset);
            }
            else if (((FrameworkElement)sender).ActualHeight - position < scrollZoneSize + horizontalScrollBarHeight)
            {
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + scrollOffset);
            }
        }

        private void SymbolsGrid_OnSorting(object sender, DataGridSortingEventArgs e)
        {
            // A group's rows are not the stored order: the DataGrid sorts their view itself.
            if (symbolsGrid.ItemsSource != ModelSource.SymbolsSource)
                return;

            // The new direction flips from the column's current one. Descending becomes Ascending,
            // while Ascending or no sort yet becomes Descending, so the first click sorts
            // descending.
            var direction = (e.Column.SortDirection == ListSortDirection.Descending) ? ListSortDirection.Ascending : ListSortDirection.Descending;
            var comparer = new SymbolsItemComparer(e.Column.SortMemberPath, direction);

            lock (ModelSource.GetSymbolsSourceLocker())
            {
                var source = symbolsGrid.ItemsSource as ObservableCollection<SymbolsItemViewModel>;
                // A sorted copy replaces the collection instead of sorting in place. If
                // ItemsSource is not an ObservableCollection, SymbolsSource is set to null.
                if (source != null)
                    source = new ObservableCollection<SymbolsItemViewModel>(source.OrderBy(x => x, comparer));
                ModelSource.SymbolsSource = source;
                symbolsGrid.ItemsSource = ModelSource.SymbolsSource;
            }

            e.Column.SortDirection = direction;
            // Marking the event handled stops the DataGrid from applying its own view sort on top
            // of the new order.
            e.Handled = true;

            ModelSource.SaveProfile();
            // A null symbol and index -1 report a reorder of the whole list rather than a single
            // moved item.
            SymbolsOrderUpdate(null, -1);
        }

        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
        {
            // Returning null gives the control no automation peer, so UI Automation clients do not
            // see it unless the constant enables them.
            if (!Constants.EnableUiAutomation)
                return null;
            return base.OnCreateAutomationPeer();
        }
    }
}
