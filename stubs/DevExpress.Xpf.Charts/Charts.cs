// Stand-in for DevExpress WPF, which no registry serves: a chart control whose diagram keeps its series, builds a series' points from its data source and exports itself as a PNG image.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/charts", "DevExpress.Xpf.Charts")]

namespace DevExpress.Xpf.Charts
{
    /// <summary>
    /// Points here hold only a value and a tag.
    /// </summary>
    public class SeriesPoint : DependencyObject
    {
        public double Value { get; set; }

        public object Tag { get; set; }
    }

    /// <summary>
    /// Setting DataSource makes a point per item: its value is the item's ValueDataMember
    /// property, its Tag the item itself.
    /// </summary>
    public class Series : DependencyObject
    {
        private IEnumerable dataSource;

        public string ArgumentDataMember { get; set; }

        public string ValueDataMember { get; set; }

        public string ColorDataMember { get; set; }

        public bool LabelsVisibility { get; set; }

        public ObservableCollection<SeriesPoint> Points { get; } = new ObservableCollection<SeriesPoint>();

        public IEnumerable DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                Points.Clear();
                if (value == null)
                    return;
                foreach (var item in value)
                {
                    // ArgumentDataMember and ColorDataMember are not read anywhere in this stub.
                    // DevExpress also takes each point's argument and colour from those members.
                    Points.Add(new SeriesPoint
                    {
                        Value = Convert.ToDouble(GetMember(item, ValueDataMember) ?? 0d),
                        Tag = item
                    });
                }
            }
        }

        private static object GetMember(object item, string name)
        {
            return string.IsNullOrEmpty(name) ? null : TypeDescriptor.GetProperties(item)[name]?.GetValue(item);
        }
    }

    public class PieSeries : Series
    {
        public static readonly DependencyProperty ExplodedDistanceProperty =
            DependencyProperty.RegisterAttached("ExplodedDistance", typeof(double), typeof(PieSeries), new PropertyMetadata(0d));

        public static double GetExplodedDistance(SeriesPoint point)
        {
            return (double)point.GetValue(ExplodedDistanceProperty);
        }
    }

    public class PieSeries2D : PieSeries
    {
    }

    [ContentProperty("Series")]
    public class Diagram : DependencyObject
    {
        public ObservableCollection<Series> Series { get; } = new ObservableCollection<Series>();
    }

    public class SimpleDiagram2D : Diagram
    {
    }

    public class ChartHitInfo
    {
        public SeriesPoint SeriesPoint { get; set; }
    }

    public class CustomDrawSeriesPointEventArgs : EventArgs
    {
        public SeriesPoint SeriesPoint { get; set; }

        public string LabelText { get; set; }
    }

    public delegate void CustomDrawSeriesPointEventHandler(object sender, CustomDrawSeriesPointEventArgs e);

    [ContentProperty("Diagram")]
    public class ChartControl : Control
    {
        public static readonly DependencyProperty DiagramProperty =
            DependencyProperty.Register("Diagram", typeof(Diagram), typeof(ChartControl), new PropertyMetadata(null));

        /// <summary>
        /// Nothing in this stub raises this event. DevExpress raises it for each series point as
        /// the point is drawn, so handlers can change its label.
        /// </summary>
        public event CustomDrawSeriesPointEventHandler CustomDrawSeriesPoint;

        public Diagram Diagram
        {
            get { return (Diagram)GetValue(DiagramProperty); }
            set { SetValue(DiagramProperty, value); }
        }

        /// <summary>
        /// No point is drawn here, so none is hit.
        /// </summary>
        public ChartHitInfo CalcHitInfo(Point point)
        {
            // Every location gives hit info with a null SeriesPoint here. DevExpress reports the
            // series point under the location.
            return new ChartHitInfo();
        }

        /// <summary>
        /// Renders the control as it is laid out to a PNG file.
        /// </summary>
        public void ExportToImage(string filePath)
        {
            var bitmap = new RenderTargetBitmap(Math.Max(1, (int)ActualWidth), Math.Max(1, (int)ActualHeight), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(this);
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (var stream = File.Create(filePath))
                encoder.Save(stream);
        }
    }
}
