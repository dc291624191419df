/*
 * Code-behind for an order editor with stop-loss, take-profit and expiration inputs. When the
 * control loads, it stops the expiration editor from accepting times earlier than the current time
 * in the configured trading time kind. It also turns the stop-loss and take-profit tooltip
 * openings into parameterless events for subscribers.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Windows.Editors;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.PagesCollection.ModelessNewOrder.Views
{
    /// <summary>
    /// Interaction logic for OcoOrderEditor.xaml
    /// </summary>
    public partial class OcoOrderEditor : UserControl
    {
        public event System.Action StopLossToolTipOpeningEvent;
        public event System.Action TakeProfitToolTipOpeningEvent;

        public OcoOrderEditor()
        {
            InitializeComponent();
        }

        private void OcoOrderEditor_OnLoaded(object sender, RoutedEventArgs e)
        {
            SetExpirationTimeValueConstraint();
        }

        /// <summary>
        /// The minimum is taken once per Loaded event, so a control left open keeps that earlier
        /// time as its lower bound.
        /// </summary>
        private void SetExpirationTimeValueConstraint()
        {
            ExpirationDateTimeEditor.ValueConstraint = new ValueConstraint()
            {
                MinInclusive = TimeCommon.Now(Config.Instance.Trading.TradeTimeKind)
            };
        }

        private void StopLoss_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            // If nothing has subscribed, nothing happens; the tooltip arguments are not passed on.
            StopLossToolTipOpeningEvent?.Invoke();
        }

        private void TakeProfit_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            TakeProfitToolTipOpeningEvent?.Invoke();
        }
    }
}
