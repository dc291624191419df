/*
 * Shows two connection states, traffic counters, a proxy mark and a tooltip from dependency
 * properties. Each property's change callback updates its named XAML element directly: FeedStatus
 * and TradeStatus go through ShowStatus with their own light and text, and both traffic counters
 * go through ShowTraffic. The constructor runs the same methods once, so the elements match the
 * defaults before any change.
 */
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.ConnectionStatusBox
{
    /// <summary>
    /// The status bar box of the feed and trade connections: a coloured light and the localized
    /// status of each, the traffic in both directions, a proxy mark and a tooltip.
    /// </summary>
    public partial class ConnectionStatusBox : UserControl
    {
        /// <summary>
        /// The static callback casts d back to the control and passes the feed's own ellipse and
        /// text block, so one ShowStatus serves both connections.
        /// </summary>
        public static readonly DependencyProperty FeedStatusProperty =
            DependencyProperty.Register("FeedStatus", typeof(Status), typeof(ConnectionStatusBox),
                new PropertyMetadata(Status.Disconnected, (d, e) => ((ConnectionStatusBox)d).ShowStatus(((ConnectionStatusBox)d).feedIndicator, ((ConnectionStatusBox)d).feedStatusText, (Status)e.NewValue)));

        public static readonly DependencyProperty TradeStatusProperty =
            DependencyProperty.Register("TradeStatus", typeof(Status), typeof(ConnectionStatusBox),
                new PropertyMetadata(Status.Disconnected, (d, e) => ((ConnectionStatusBox)d).ShowStatus(((ConnectionStatusBox)d).tradeIndicator, ((ConnectionStatusBox)d).tradeStatusText, (Status)e.NewValue)));

        public static readonly DependencyProperty IncomingTrafficProperty =
            DependencyProperty.Register("IncomingTraffic", typeof(long), typeof(ConnectionStatusBox),
                new PropertyMetadata(0L, (d, e) => ((ConnectionStatusBox)d).ShowTraffic()));

        /// <summary>
        /// A change in either counter redraws the combined text, which reads both current values.
        /// </summary>
        public static readonly DependencyProperty OutgoingTrafficProperty =
            DependencyProperty.Register("OutgoingTraffic", typeof(long), typeof(ConnectionStatusBox),
                new PropertyMetadata(0L, (d, e) => ((ConnectionStatusBox)d).ShowTraffic()));

        public static readonly DependencyProperty IsProxyInUseProperty =
            DependencyProperty.Register("IsProxyInUse", typeof(bool), typeof(ConnectionStatusBox),
                new PropertyMetadata(false, (d, e) => ((ConnectionStatusBox)d).proxyText.Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));

        /// <summary>
        /// An empty or null string sets ToolTip to null, so no empty tooltip pops up.
        /// </summary>
        public static readonly DependencyProperty StatusToolTipProperty =
            DependencyProperty.Register("StatusToolTip", typeof(string), typeof(ConnectionStatusBox),
                new PropertyMetadata(null, (d, e) => ((ConnectionStatusBox)d).ToolTip = string.IsNullOrEmpty((string)e.NewValue) ? null : e.NewValue));

        public ConnectionStatusBox()
        {
            InitializeComponent();
            // Change callbacks do not run for a property's default value, so without these calls
            // the lights, status texts and traffic would keep their XAML content until the first
            // change.
            ShowStatus(feedIndicator, feedStatusText, FeedStatus);
            ShowStatus(tradeIndicator, tradeStatusText, TradeStatus);
            ShowTraffic();
        }

        public Status FeedStatus
        {
            get { return (Status)GetValue(FeedStatusProperty); }
            set { SetValue(FeedStatusProperty, value); }
        }

        public Status TradeStatus
        {
            get { return (Status)GetValue(TradeStatusProperty); }
            set { SetValue(TradeStatusProperty, value); }
        }

        /// <summary>
        /// Bytes received so far.
        /// </summary>
        public long IncomingTraffic
        {
            get { return (long)GetValue(IncomingTrafficProperty); }
            set { SetValue(IncomingTrafficProperty, value); }
        }

        /// <summary>
        /// Bytes sent so far.
        /// </summary>
        public long OutgoingTraffic
        {
            get { return (long)GetValue(OutgoingTrafficProperty); }
            set { SetValue(OutgoingTrafficProperty, value); }
        }

        public bool IsProxyInUse
        {
            get { return (bool)GetValue(IsProxyInUseProperty); }
            set { SetValue(IsProxyInUseProperty, value); }
        }

        public string StatusToolTip
        {
            get { return (string)GetValue(StatusToolTipProperty); }
            set { SetValue(StatusToolTipProperty, value); }
        }

        /// <summary>
        /// The text is the localized string of the status's Description key.
        /// </summary>
        private void ShowStatus(Ellipse indicator, TextBlock text, Status status)
        {
            indicator.Fill = status switch
            {
                Status.Connected => Brushes.LimeGreen,
                Status.Connecting => Brushes.Gold,
                _ => Brushes.Gray
            };

            // The Description attribute on the enum field gives the resource key; a field without
            // one falls back to the status name, e.g. Connecting keys on "Connecting".
            var key = typeof(Status).GetField(status.ToString())?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? status.ToString();
            text.Text = LocalizeDictionary.GetLocalizedString("Strings", key);
        }

        /// <summary>
        /// Kilobytes in and out, e.g. "12.5 / 3.1 KB".
        /// </summary>
        private void ShowTraffic()
        {
            // Invariant culture keeps the decimal point the same whatever the UI culture. For
            // example, 12800 bytes in and 3174 out give 12800/1024 = 12.5 and 3174/1024 ≈ 3.1, so
            // the text reads "12.5 / 3.1 KB".
            trafficText.Text = string.Format(CultureInfo.InvariantCulture, "{0:F1} / {1:F1} KB", IncomingTraffic / 1024.0, OutgoingTraffic / 1024.0);
        }
    }
}
