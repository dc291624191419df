/*
 * Code-behind for a WPF control that shows a DevExpress pie chart, or a no-data text when there is
 * nothing to draw. Setting ItemsSource, or changing an observable source, runs Refresh. Refresh
 * fully rebinds the first series when the count, titles or colors of the slices change, and
 * otherwise only pushes new values into the existing points. A separate path copies three
 * TotalValue strings from the control's Tag onto the radio buttons. Clicking a slice animates it
 * out of, or back into, the pie. Slices under a percentage threshold lose their labels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using DevExpress.Xpf.Charts;
using ZalraVo.Terminal.PieChart.Interfaces;

namespace ZalraVo.Terminal.PieChart.Views
{
    public partial class PieChartControl
    {
        /// <summary>
        /// Starts false, so the constructor's assignment of true passes the change check and sets
        /// the first visibility state.
        /// </summary>
        private bool _isChartVisible;
        /// <summary>
        /// Slices from the last full rebind. Refresh compares against it to choose between
        /// rebinding and updating in place, and Chart_MouseUp reads its count.
        /// </summary>
        private IList<IPieChartItem> _pieChartItems;

        public PieChartControl()
        {
            InitializeComponent();
            IsChartVisible = true;
            // Bindings inside the chart resolve against this control's own properties.
            chartControl.DataContext = this;
        }

        /// <summary>
        /// Write-only. Assigning the current value does nothing. Hidden keeps the element's layout
        /// space, so the chart and the text swap without the layout moving.
        /// </summary>
        private bool IsChartVisible
        {
            set
            {
                if (_isChartVisible != value)
                {
                    _isChartVisible = value;
                    if (_isChartVisible)
                    {
                        chartControl.Visibility = Visibility.Visible;
                        textBlockNoData.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        chartControl.Visibility = Visibility.Hidden;
                        textBlockNoData.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        public SolidColorBrush ChartBackgroundColor
        {
            get { return (SolidColorBrush)GetValue(ChartBackgroundColorProperty); }
            set { SetValue(ChartBackgroundColorProperty, value); }
        }

        public static readonly DependencyProperty ChartBackgroundColorProperty =
            DependencyProperty.Register("ChartBackgroundColor", typeof(SolidColorBrush), typeof(PieChartControl), null);

        public bool IsSummVisible
        {
            get { return (bool?)GetValue(IsSummVisibleProperty) ?? false; }
            set { SetValue(IsSummVisibleProperty, value); }
        }

        // Using a DependencyProperty as the backing store for IsSummVisible.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsSummVisibleProperty =
            DependencyProperty.Register("IsSummVisible", typeof(bool), typeof(PieChartControl),
                new PropertyMetadata(OnIsSummVisiblePropertyChanged));

        /// <summary>
        /// Static dependency-property callback that forwards to the instance handler on the control
        /// that changed.
        /// </summary>
        private static void OnIsSummVisiblePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is PieChartControl control)
            {
                control.OnIsSummVisibleChanged((bool)e.OldValue, (bool)e.NewValue);
            }
        }

        /// <summary>
        /// True shows TotalGrid and collapses the buy/sell buttons. False does the reverse, so
        /// after a change only one of the two is visible. Each setter is guarded and runs only when
        /// the state actually differs.
        /// </summary>
        private void OnIsSummVisibleChanged(bool oldValue, bool newValue)
        {
            if (newValue)
            {
                if (TotalGrid.Visibility != Visibility.Visible)
                {
                    TotalGrid.Visibility = Visibility.Visible;
                }

                if (BuySellPositionButtonsBorder.Visibility != Visibility.Collapsed)
                {
                    BuySellPositionButtonsBorder.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                if (TotalGrid.Visibility != Visibility.Collapsed)
                {
                    TotalGrid.Visibility = Visibility.Collapsed;
                }

                if (BuySellPositionButtonsBorder.Visibility != Visibility.Visible)
                {
                    BuySellPositionButtonsBorder.Visibility = Visibility.Visible;
                }
            }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        private static void OnItemsSourcePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is PieChartControl control)
            {
                control.OnItemsSourceChanged((IEnumerable)e.OldValue, (IEnumerable)e.NewValue);
            }
        }

        /// <summary>
        /// Detaching from the old collection stops a replaced source from still refreshing this
        /// control. Refresh runs for every new value, null included.
        /// </summary>
        private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            if (oldValue is INotifyCollectionChanged observableOldValue)
                observableOldValue.CollectionChanged -= NewValueINotifyCollectionChangedCollectionChanged;

            if (newValue is INotifyCollectionChanged observableNewValue)
                observableNewValue.CollectionChanged += NewValueINotifyCollectionChangedCollectionChanged;

            Refresh();
        }

        /// <summary>
        /// Any kind of change (add, remove, replace or reset) leads to a full Refresh, which then
        /// decides between rebinding and updating.
        /// </summary>
        private void NewValueINotifyCollectionChangedCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh();
        }

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(PieChartControl),
                new PropertyMetadata(OnItemsSourcePropertyChanged));

        private void Refresh()
        {
            // Runs before the null check, so the total strings update even when there is no data.
            UpdateTotalString();

            // With no source, the cache is cleared and the series gets a null DataSource, which
            // also hides the chart.
            if (ItemsSource == null)
            {
                _pieChartItems = null;
                InitChart();
                return;
            }

            // OfType drops nulls and elements that are not IPieChartItem, so every comparison
            // below uses this filtered count.
            var newPieChartItems = ItemsSource.OfType<IPieChartItem>().ToList();

            // The count test comes first, so the indexer stays in range. Example: cached [A red, B
            // blue] and new [A red, B blue] with different values gives false, so only the values
            // are updated. Changing B to green, or adding a third item, gives true and a rebind.
            var isInit = _pieChartItems == null || _pieChartItems.Count != newPieChartItems.Count ||
                         newPieChartItems.Where((t, i) => _pieChartItems[i].Title != t.Title || _pieChartItems[i].Color != t.Color).Any();

            if (isInit)
            {
                // The cache is replaced only on rebind. After an in-place update it still holds
                // the item objects from the last rebind.
                _pieChartItems = newPieChartItems;

                InitChart(newPieChartItems);
            }
            else
            {
                UpdateChart(newPieChartItems);
            }
        }

        /// <summary>
        /// Relies on the diagram having at least one series. Values are written point by point, by
        /// index. If the point count does not match the new list, the points are left untouched but
        /// visibility is still recomputed.
        /// </summary>
        private void UpdateChart(List<IPieChartItem> pieChartItems)
        {
            if (chartControl.Diagram.Series[0].Points.Count == pieChartItems?.Count)
            {
                for (var i = 0; i < chartControl.Diagram.Series[0].Points.Count; i++)
                {
                    chartControl.Diagram.Series[0].Points[i].Value = pieChartItems[i].Value;

                    // Copying Percentage into the item stored on the point keeps the label check
                    // in ChartControl_OnCustomDrawSeriesPoint current without a rebind.
                    if (chartControl.Diagram.Series[0].Points[i].Tag is IPieChartItem item)
                    {
                        item.Percentage = pieChartItems[i].Percentage;
                    }
                }
            }

            // A null list makes the lifted comparison false, so the chart is hidden.
            IsChartVisible = pieChartItems?.Count > 0;
        }
        
        private void UpdateTotalString()
        {
            // Expects exactly three entries in the order locked, available, total. Any other Tag
            // leaves the button tags unchanged.
            if (Tag is List<TotalValue> values && values.Count == 3)
            {
                RbtnLocked.Tag = values[0].Value;
                RbtnAvailable.Tag = values[1].Value;
                RbtnTotal.Tag = values[2].Value;
            }
        }

        /// <summary>
        /// Registered without metadata, so there is no change callback and the default is false.
        /// </summary>
        public bool PieChartLockedMode
        {
            get { return (bool?)GetValue(PieChartLockedModeProperty) ?? false; }
            set { SetValue(PieChartLockedModeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for PieChartLockedMode.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty PieChartLockedModeProperty =
            DependencyProperty.Register("PieChartLockedMode", typeof(bool), typeof(PieChartControl), null);

        /// <summary>
        /// Registered without metadata, so there is no change callback and the default is false.
        /// </summary>
        public bool PieChartAvailableMode
        {
            get { return (bool?)GetValue(PieChartAvailableModeProperty) ?? false; }
            set { SetValue(PieChartAvailableModeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for PieChartAvailableMode.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty PieChartAvailableModeProperty =
            DependencyProperty.Register("PieChartAvailableMode", typeof(bool), typeof(PieChartControl), null);

        /// <summary>
        /// Registered without metadata, so there is no change callback and the default is false.
        /// </summary>
        public bool PieChartTotalMode
        {
            get { return (bool?)GetValue(PieChartTotalModeProperty) ?? false; }
            set { SetValue(PieChartTotalModeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for PieChartTotalMode.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty PieChartTotalModeProperty =
            DependencyProperty.Register("PieChartTotalMode", typeof(bool), typeof(PieChartControl), null);

        /// <summary>
        /// Default false, because the metadata sets no default value.
        /// </summary>
        public bool ShowLongPositions
        {
            get { return (bool)GetValue(ShowLongPositionsProperty); }
            set { SetValue(ShowLongPositionsProperty, value); }
        }

        public static readonly DependencyProperty ShowLongPositionsProperty =
            DependencyProperty.Register("ShowLongPositions", typeof(bool), typeof(PieChartControl),
                new UIPropertyMetadata(OnShowLongPositionsChanged));

        private static void OnShowLongPositionsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PieChartControl control)
            {
                control.OnSetShowLongPositions(e);
            }
        }

        /// <summary>
        /// Setting the property true checks the buy button. Setting it false changes nothing here.
        /// </summary>
        private void OnSetShowLongPositions(DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                if (!RbtnBuyPosition.IsChecked.Value)
                {
                    RbtnBuyPosition.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// A click on a checked button sets the property true. The callback then finds the button
        /// already checked and does not set it again, so the two never loop.
        /// </summary>
        private void RbtnBuyPosition_OnClick(object sender, RoutedEventArgs e)
        {
            if (RbtnBuyPosition.IsChecked.Value)
            {
                ShowLongPositions = true;
            }
        }

        /// <summary>
        /// Default false, because the metadata sets no default value.
        /// </summary>
        public bool ShowShortPositions
        {
            get { return (bool)GetValue(ShowShortPositionsProperty); }
            set { SetValue(ShowShortPositionsProperty, value); }
        }

        public static readonly DependencyProperty ShowShortPositionsProperty =
            DependencyProperty.Register("ShowShortPositions", typeof(bool), typeof(PieChartControl),
                new UIPropertyMetadata(OnShowShortPositionsChanged));

        private static void OnShowShortPositionsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PieChartControl control)
            {
                control.OnSetShowShortPositions(e);
            }
        }

        /// <summary>
        /// Setting the property true checks the sell button. Setting it false changes nothing here.
        /// </summary>
        private void OnSetShowShortPositions(DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                if (!RbtnSellPosition.IsChecked.Value)
                {
                    RbtnSellPosition.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// A click on a checked button sets the property true. The guard in OnSetShowShortPositions
        /// stops the two from looping.
        /// </summary>
        private void RbtnSellPosition_OnClick(object sender, RoutedEventArgs e)
        {
            if (RbtnSellPosition.IsChecked.Value)
            {
                ShowShortPositions = true;
            }
        }

        /// <summary>
        /// Threshold in percent, compared against the absolute slice Percentage. For example, 4.9
        /// and -3 lose their labels, while 5 keeps its label.
        /// </summary>
        static double PercentageLimit = 5;

        #region Methods

        /// <summary>
        /// Called with no argument, it clears the series. An empty list also hides the chart,
        /// because 0 &gt; 0 is false.
        /// </summary>
        private void InitChart(List<IPieChartItem> pieChartItems = null)
        {
            chartControl.Diagram.Series[0].DataSource = pieChartItems;

            IsChartVisible = pieChartItems?.Count > 0;
        }

        /// <summary>
        /// Turns any export exception into a false result, so callers must check the return value.
        /// </summary>
        public bool ExportToPng(string fileName)
        {
            try
            {
                chartControl.ExportToImage(fileName);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region Handlers

        private void ChartControl_OnCustomDrawSeriesPoint(object sender, CustomDrawSeriesPointEventArgs e)
        {
            // A null label text suppresses only the label, and the slice itself is still drawn.
            if (e.SeriesPoint.Tag is IPieChartItem item && Math.Abs(item.Percentage) < PercentageLimit)
                e.LabelText = null;
        }

        private void Chart_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Uses the cached list from the last rebind. With fewer than two slices, no animation
            // runs.
            if (_pieChartItems == null || _pieChartItems.Count < 2)
            {
                return;
            }

            var hi = chartControl.CalcHitInfo(e.GetPosition(chartControl));
            if (hi == null || hi.SeriesPoint == null)
                return;

            // Toggles the slice: a slice that is exploded by any amount animates back to 0, and a
            // slice at 0 animates out to 0.3, over 300 ms.
            var exploded = PieSeries.GetExplodedDistance(hi.SeriesPoint);
            var storyboard = new Storyboard();
            var animation = new DoubleAnimation
            {
                Duration = new Duration(TimeSpan.FromMilliseconds(300)),
                To = exploded > 0 ? 0 : .3
            };

            storyboard.Children.Add(animation);
            // The animation targets the clicked series point itself, through the attached
            // ExplodedDistance property of PieSeries.
            Storyboard.SetTarget(animation, hi.SeriesPoint);
            Storyboard.SetTargetProperty(animation, new PropertyPath(PieSeries.ExplodedDistanceProperty));
            storyboard.Begin();
        }

        #endregion
    }
}
