using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using DevExpress.Xpf.Grid;

namespace ZalraVo.Terminal.Core.CommonBehaviors
{
    /// <summary>
    /// Enable on a grid widens each column that is narrower than its header text, so no header is
    /// cut off; the columns are checked each time the grid is loaded, once the headers have their
    /// localized text. Columns without a fixed width are left to the grid.
    /// </summary>
    public static class ItemMinWidthAttachedProperty
    {
        /// <summary>
        /// Room for the header's padding and its sort glyph.
        /// </summary>
        private const double HeaderPadding = 20;

        public static readonly DependencyProperty EnableProperty =
            DependencyProperty.RegisterAttached("Enable", typeof(bool), typeof(ItemMinWidthAttachedProperty), new PropertyMetadata(false, OnEnableChanged));

        public static bool GetEnable(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnableProperty);
        }

        public static void SetEnable(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableProperty, value);
        }

        private static void OnEnableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GridControl grid)
            {
                grid.Loaded -= Grid_Loaded;
                if ((bool)e.NewValue)
                    grid.Loaded += Grid_Loaded;
            }
        }

        private static void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            var grid = (GridControl)sender;
            foreach (var column in grid.Columns)
            {
                var minWidth = GetHeaderWidth(grid, column.Header?.ToString());
                if (column.Width.Value < minWidth)
                    column.Width = minWidth;
            }
        }

        private static double GetHeaderWidth(GridControl grid, string header)
        {
            if (string.IsNullOrEmpty(header))
                return 0;

            var text = new FormattedText(header, CultureInfo.CurrentUICulture, grid.FlowDirection,
                new Typeface(grid.FontFamily, grid.FontStyle, grid.FontWeight, grid.FontStretch),
                grid.FontSize, Brushes.Black, VisualTreeHelper.GetDpi(grid).PixelsPerDip);

            return Math.Ceiling(text.Width) + HeaderPadding;
        }
    }
}
