/*
 * Hosts a ClockTableView in an Infragistics pane that can only float, with docking, pinning and
 * the position menu turned off and the pane included in the saved layout. On closing, it resets
 * the view's view model and copies the floating window's size and position into
 * Config.Instance.ClockPanelConfig. It then unhooks its handler.
 */
using System.Windows;
using Infragistics.Windows.DockManager;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Settings.Configs;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.ControlsLibrary.ClockTable.Views;

public class ClockTableContentPane : ContentPane
{
    private readonly ClockTableView _view;

    public ClockTableView View => _view;

    public ClockTableContentPane(ClockTableView view)
        : base()
    {
        _view = view;

        Name = "ClockTable";

        AllowDrop = false;
        AllowDocking = false;
        AllowDockingTop = false;
        AllowDockingBottom = false;
        AllowInDocumentHost = false;
        // Together with the Allow* settings above, this keeps the pane in a floating window only.
        AllowFloatingOnly = true;

        PinButtonVisibility = Visibility.Collapsed;
        WindowPositionMenuVisibility = Visibility.Collapsed;

        HorizontalAlignment = HorizontalContentAlignment = HorizontalAlignment.Stretch;
        SaveInLayout = true;

        Content = _view;
        Background = _view.Background;

        // Closing removes the pane from the layout rather than hiding it, and the handler below
        // unsubscribes itself once it has run.
        CloseAction = PaneCloseAction.RemovePaneFromLayout;
        Header = LocalizeDictionary.GetLocalizedString("Strings", "marketHours", null);

        Closing += Pane_Closing;
    }

    #region Event handlers

    private void Pane_Closing(object sender, Infragistics.Windows.DockManager.Events.PaneClosingEventArgs e)
    {
        _view?.ClockTableViewModel.Reset();

        // Finds the floating window that hosts the pane. If none is found, the stored bounds keep
        // their earlier values.
        var toolWindow = this.GetParentOfType<PaneToolWindow>();
        if (toolWindow != null)
        {
            Config.Instance.ClockPanelConfig.ClockTableDialogWidth = toolWindow.ActualWidth;
            Config.Instance.ClockPanelConfig.ClockTableDialogHeight = toolWindow.ActualHeight;
            Config.Instance.ClockPanelConfig.ClockTableDialogLeft = toolWindow.Left;
            Config.Instance.ClockPanelConfig.ClockTableDialogTop = toolWindow.Top;
        }

        Closing -= Pane_Closing;
    }

    #endregion
}
