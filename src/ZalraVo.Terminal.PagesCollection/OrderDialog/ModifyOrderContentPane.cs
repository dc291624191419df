/*
 * Hosts an order-modification control in an Infragistics pane that can only float. The pane relays
 * the control's title, close and show-chart events to its header, its close command and its tool
 * window. Init hands the order and callbacks to the control and optionally presets one price. On
 * closing, the pane stores the tool window's size and position in Config and detaches from all
 * events. The show-chart handler reuses that stored width when it widens the window again.
 */
using Infragistics.Windows.DockManager;
using Infragistics.Windows.DockManager.Events;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.PagesCollection.OrderDialog
{
    public class ModifyOrderContentPane : ContentPane, ISymbolName
    {
        private readonly ModifyOrderControl _view;

        public ModifyOrderControl View => _view;

        /// <summary>
        /// Reads the control's _symbol field directly.
        /// </summary>
        public Symbol Symbol => _view._symbol;

        public ModifyOrderContentPane(ModifyOrderControl view)
        {
            _view = view;

            // All docking options are switched off and AllowFloatingOnly is set, so the pane
            // exists only as a floating tool window.
            Name = "ModifyOrder";
            AllowDrop = false;
            AllowDocking = false;
            AllowDockingTop = false;
            AllowDockingBottom = false;
            AllowInDocumentHost = false;
            AllowFloatingOnly = true;
            PinButtonVisibility = Visibility.Hidden;
            WindowPositionMenuVisibility = Visibility.Hidden;
            HorizontalAlignment = HorizontalContentAlignment = HorizontalAlignment.Stretch;
            SaveInLayout = true;
            Content = view;
            Background = view.Background;
            // RemovePane makes a close take the pane out of the layout rather than hide it.
            CloseAction = PaneCloseAction.RemovePane;

            Closing += Pane_Closing;
            SubscribeToControlEvents();
        }

        public void Init(Order order, IController controller, GetVolumesBySymbolCallBackHandler getVolumesBySymbolCallBack, CheckTraderAvailabilityCallBackHandler checkTraderAvailabilityCallBack, ModifyOrderCallBackHandler modifyOrderCallBack, AddFundsCallBackHandler addFundsCallBack, bool isPendingPrice, bool isSl, bool isTp, decimal newPrice, bool isSelectLinkOcoTab = false)
        {
            _view.InitOrderDialog(order, controller, getVolumesBySymbolCallBack, checkTraderAvailabilityCallBack, modifyOrderCallBack, addFundsCallBack, isSelectLinkOcoTab);
            // Only one preset applies, in priority order pending price, then stop loss, then take
            // profit; if all flags are false, newPrice is ignored.
            if (isPendingPrice)
            {
                _view.SetPendingPrice(newPrice);
            }
            else if (isSl)
            {
                _view.SetStopLoss(newPrice);
            }
            else if (isTp)
            {
                _view.SetTakeProfit(newPrice);
            }
        }

        /// <summary>
        /// Geometry is saved only when a parent PaneToolWindow is found. It unsubscribes itself and
        /// the control events afterward, so the pane and control stop calling into each other.
        /// </summary>
        private void Pane_Closing(object sender, PaneClosingEventArgs e)
        {
            var window = this.GetParentOfType<PaneToolWindow>();
            if (window != null)
            {
                Config.Instance.Window.ModifyOrderDialogWidth = window.ActualWidth;
                Config.Instance.Window.ModifyOrderDialogHeight = window.ActualHeight;

                Config.Instance.Window.ModifyOrderDialogLeft = window.Left;
                Config.Instance.Window.ModifyOrderDialogTop = window.Top;
            }

            _view.ModifyOrderControl_Closing();
            Closing -= Pane_Closing;
            UnsubscribeOfControlEvents();
        }

        /// <summary>
        /// Executing the Close command raises Closing, which runs Pane_Closing and its cleanup.
        /// </summary>
        void ModifyOrderCtrlOnCloseControlEvent()
        {
            ExecuteCommand(ContentPaneCommands.Close);
        }

        private void ModifyOrderCtrlOnTitleChangedEvent(string title)
        {
            Header = title;
        }

        private void SubscribeToControlEvents()
        {
            _view.TitleChangedEvent += ModifyOrderCtrlOnTitleChangedEvent;
            _view.CloseControlEvent += ModifyOrderCtrlOnCloseControlEvent;
            _view.ShowChartEvent += ModifyOrderCtrlOnShowChartEvent;
        }

        private void UnsubscribeOfControlEvents()
        {
            _view.TitleChangedEvent -= ModifyOrderCtrlOnTitleChangedEvent;
            _view.CloseControlEvent -= ModifyOrderCtrlOnCloseControlEvent;
            _view.ShowChartEvent -= ModifyOrderCtrlOnShowChartEvent;
        }

        /// <summary>
        /// Showing the chart widens the window to the stored width, or to the default when the
        /// stored width is at or below the minimum. Hiding it stores the current actual width
        /// first, then shrinks the window to the minimum, so the next show restores that width.
        /// </summary>
        private void ModifyOrderCtrlOnShowChartEvent(bool isShowChart)
        {
            var window = this.GetParentOfType<PaneToolWindow>();
            if (window != null)
            {
                var currentWidth = window.Width;

                if (isShowChart)
                {
                    if (Config.Instance.Window.ModifyOrderDialogWidth <= WindowConfig.ModifyOrderDialogMintWidth)
                    {
                        window.Width = WindowConfig.ModifyOrderDialogDefaultWidth;
                    }
                    else
                    {
                        window.Width = Config.Instance.Window.ModifyOrderDialogWidth;
                    }
                }
                else
                {
                    Config.Instance.Window.ModifyOrderDialogWidth = window.ActualWidth;
                    window.Width = WindowConfig.ModifyOrderDialogMintWidth;
                }

                // Shifts Left by the change in width so the right edge stays put; example: going
                // from 400 to 900 moves Left by -500.
                window.Left += currentWidth - window.Width;
            }
        }
    }
}
