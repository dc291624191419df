// Stand-in for the Infragistics gauges' internal classes, which are not part of this commit: the frames, scalers, ranges and visual data that the gauges call.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Controls.Gauges
{
    /// <summary>
    /// A coloured band on the scale of a linear gauge or bullet graph, from StartValue to EndValue.
    /// </summary>
    /// <remarks>
    /// A NaN extent means the gauge's RangeInnerExtent or RangeOuterExtent.
    /// </remarks>
    public class XamLinearGraphRange : DependencyObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Every property below goes through Register, so a change to any of them, whether made by
        /// a setter, a binding or a style, raises PropertyChanged with that property's name. WPF
        /// does not call the callback when the new value equals the old one, so setting the same
        /// value twice raises the event once.
        /// </summary>
        public static readonly DependencyProperty CaptionProperty = Register("Caption", typeof(string), null);
        public static readonly DependencyProperty BrushProperty = Register("Brush", typeof(Brush), null);
        public static readonly DependencyProperty OutlineProperty = Register("Outline", typeof(Brush), null);
        public static readonly DependencyProperty StrokeThicknessProperty = Register("StrokeThickness", typeof(double), 1.0);
        /// <summary>
        /// StartValue and EndValue both default to 0.0, so a new range covers no length of the
        /// scale until at least one of them is set.
        /// </summary>
        public static readonly DependencyProperty StartValueProperty = Register("StartValue", typeof(double), 0.0);
        public static readonly DependencyProperty EndValueProperty = Register("EndValue", typeof(double), 0.0);
        /// <summary>
        /// LinearGraphGeometry.Band returns null when any extent is NaN, so these NaN defaults have
        /// to be resolved to numbers before they reach a LinearGraphRectFrame, or the band is not
        /// drawn.
        /// </summary>
        public static readonly DependencyProperty InnerStartExtentProperty = Register("InnerStartExtent", typeof(double), double.NaN);
        public static readonly DependencyProperty InnerEndExtentProperty = Register("InnerEndExtent", typeof(double), double.NaN);
        public static readonly DependencyProperty OuterStartExtentProperty = Register("OuterStartExtent", typeof(double), double.NaN);
        public static readonly DependencyProperty OuterEndExtentProperty = Register("OuterEndExtent", typeof(double), double.NaN);

        /// <summary>
        /// The owner type is fixed to XamLinearGraphRange, which is why the callback can cast d to
        /// it. The default has to be of the exact property type: WPF rejects an int 1 for a double
        /// property, which is why the defaults are written 1.0 and 0.0.
        /// </summary>
        private static DependencyProperty Register(string name, Type type, object defaultValue)
        {
            return DependencyProperty.Register(name, type, typeof(XamLinearGraphRange), new PropertyMetadata(defaultValue,
                (d, e) => ((XamLinearGraphRange)d).OnPropertyChanged(e.Property.Name)));
        }

        /// <summary>
        /// Occurs when a property of the range changes, so the gauge draws it again.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The wrappers only call GetValue and SetValue. Bindings and styles set the value without
        /// them, so any reaction to a change belongs in the metadata callback, not in these
        /// setters.
        /// </summary>
        public string Caption { get { return (string)this.GetValue(CaptionProperty); } set { this.SetValue(CaptionProperty, value); } }
        public Brush Brush { get { return (Brush)this.GetValue(BrushProperty); } set { this.SetValue(BrushProperty, value); } }
        public Brush Outline { get { return (Brush)this.GetValue(OutlineProperty); } set { this.SetValue(OutlineProperty, value); } }
        public double StrokeThickness { get { return (double)this.GetValue(StrokeThicknessProperty); } set { this.SetValue(StrokeThicknessProperty, value); } }
        public double StartValue { get { return (double)this.GetValue(StartValueProperty); } set { this.SetValue(StartValueProperty, value); } }
        public double EndValue { get { return (double)this.GetValue(EndValueProperty); } set { this.SetValue(EndValueProperty, value); } }
        public double InnerStartExtent { get { return (double)this.GetValue(InnerStartExtentProperty); } set { this.SetValue(InnerStartExtentProperty, value); } }
        public double InnerEndExtent { get { return (double)this.GetValue(InnerEndExtentProperty); } set { this.SetValue(InnerEndExtentProperty, value); } }
        public double OuterStartExtent { get { return (double)this.GetValue(OuterStartExtentProperty); } set { this.SetValue(OuterStartExtentProperty, value); } }
        public double OuterEndExtent { get { return (double)this.GetValue(OuterEndExtentProperty); } set { this.SetValue(OuterEndExtentProperty, value); } }

        /// <summary>
        /// With no subscribers the event is null and nothing is raised.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// A coloured band on the scale of a radial gauge. A NaN extent follows the scale's own extents.
    /// </summary>
    public class XamRadialGaugeRange : DependencyObject, INotifyPropertyChanged
    {
        /// <summary>
        /// This is the registered default of StrokeThicknessProperty, kept as an internal constant
        /// so code in this assembly can use the same number.
        /// </summary>
        internal const double StrokeThicknessDefaultValue = 1.0;

        /// <summary>
        /// This follows the same pattern as XamLinearGraphRange, without Caption. The extents
        /// default to NaN, and the scale's extents are used in their place.
        /// </summary>
        public static readonly DependencyProperty BrushProperty = Register("Brush", typeof(Brush), null);
        public static readonly DependencyProperty OutlineProperty = Register("Outline", typeof(Brush), null);
        public static readonly DependencyProperty StrokeThicknessProperty = Register("StrokeThickness", typeof(double), StrokeThicknessDefaultValue);
        public static readonly DependencyProperty StartValueProperty = Register("StartValue", typeof(double), 0.0);
        public static readonly DependencyProperty EndValueProperty = Register("EndValue", typeof(double), 0.0);
        public static readonly DependencyProperty InnerStartExtentProperty = Register("InnerStartExtent", typeof(double), double.NaN);
        public static readonly DependencyProperty InnerEndExtentProperty = Register("InnerEndExtent", typeof(double), double.NaN);
        public static readonly DependencyProperty OuterStartExtentProperty = Register("OuterStartExtent", typeof(double), double.NaN);
        public static readonly DependencyProperty OuterEndExtentProperty = Register("OuterEndExtent", typeof(double), double.NaN);

        /// <summary>
        /// The owner type is XamRadialGaugeRange, which the callback's cast depends on.
        /// </summary>
        private static DependencyProperty Register(string name, Type type, object defaultValue)
        {
            return DependencyProperty.Register(name, type, typeof(XamRadialGaugeRange), new PropertyMetadata(defaultValue,
                (d, e) => ((XamRadialGaugeRange)d).OnPropertyChanged(e.Property.Name)));
        }

        /// <summary>
        /// This is raised by the metadata callback for every property change, so a gauge can
        /// subscribe once per range and redraw.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public Brush Brush { get { return (Brush)this.GetValue(BrushProperty); } set { this.SetValue(BrushProperty, value); } }
        public Brush Outline { get { return (Brush)this.GetValue(OutlineProperty); } set { this.SetValue(OutlineProperty, value); } }
        public double StrokeThickness { get { return (double)this.GetValue(StrokeThicknessProperty); } set { this.SetValue(StrokeThicknessProperty, value); } }
        public double StartValue { get { return (double)this.GetValue(StartValueProperty); } set { this.SetValue(StartValueProperty, value); } }
        public double EndValue { get { return (double)this.GetValue(EndValueProperty); } set { this.SetValue(EndValueProperty, value); } }
        public double InnerStartExtent { get { return (double)this.GetValue(InnerStartExtentProperty); } set { this.SetValue(InnerStartExtentProperty, value); } }
        public double InnerEndExtent { get { return (double)this.GetValue(InnerEndExtentProperty); } set { this.SetValue(InnerEndExtentProperty, value); } }
        public double OuterStartExtent { get { return (double)this.GetValue(OuterStartExtentProperty); } set { this.SetValue(OuterStartExtentProperty, value); } }
        public double OuterEndExtent { get { return (double)this.GetValue(OuterEndExtentProperty); } set { this.SetValue(OuterEndExtentProperty, value); } }

        /// <summary>
        /// With no subscribers the event is null and nothing is raised.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// ObservableCollection raises CollectionChanged only when ranges are added, removed, replaced
    /// or moved. A change to a range's own properties comes only through that range's
    /// PropertyChanged, so a listener has to watch both.
    /// </summary>
    public class LinearGraphRangeCollection : ObservableCollection<XamLinearGraphRange>
    {
    }

    /// <summary>
    /// Like LinearGraphRangeCollection, this reports only changes to the list itself, not to the
    /// properties of the radial ranges in it.
    /// </summary>
    public class RadialGaugeRangeCollection : ObservableCollection<XamRadialGaugeRange>
    {
    }
}
