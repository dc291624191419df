/*
 * Hosts two manager lists in tabs. One list covers panes of the first dock manager. The other
 * covers panes of the main dock manager plus the news windows. The view models' activation events
 * briefly make this window topmost and then give it focus back. Saving or closing runs the
 * window's own commands, which callers set, alongside the view models' commands. Closing also
 * unsubscribes from and disposes both view models.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm;
using Infragistics.Windows.DockManager;
using ZalraVo.Terminal.WindowsManager.ViewModels;

namespace ZalraVo.Terminal.WindowsManager.Views;

public partial class WindowsManagerWindow : Window
{
    private readonly XamDockManager _manager;
    private readonly XamDockManager _mainManager;

    private readonly WindowsManagerViewModel _chartsVM;
    private readonly OtherWindowsManagerViewModel _othersVM;

    public WindowsManagerWindow(XamDockManager chatDockingManager, XamDockManager mainDockingManager, List<Window> newsWindows)
    {
        if (chatDockingManager == null)
            throw new ArgumentNullException(nameof(chatDockingManager));
        if (mainDockingManager == null)
            throw new ArgumentNullException(nameof(mainDockingManager));

        _manager = chatDockingManager;
        _mainManager = mainDockingManager;

        // The view model's restore command only forwards to this window's
        // RestoreAttachedWindowsCommand property. That property is read when the command runs, so
        // it can be assigned after construction.
        _chartsVM = new WindowsManagerViewModel(_manager)
        {
            RestoreAttachedWindowsCommand = new DelegateCommand(OnRestoreAttachedWindows),
        };

        _chartsVM.BeforeActivateSelectedEvent += OnBeforeActivateSelectedEvent;
        _chartsVM.AfterActivateSelectedEvent += OnAfterActivateSelectedEvent;

        _othersVM = new OtherWindowsManagerViewModel(_mainManager, newsWindows);
        _othersVM.BeforeActivateSelectedEvent += OnBeforeActivateSelectedEvent;
        _othersVM.AfterActivateSelectedEvent += OnAfterActivateSelectedEvent;

        // These commands are assigned before InitializeComponent so they already exist when the
        // XAML loads.
        CloseSignalCommand = new DelegateCommand(OnCloseSignalCommand);
        SaveSignalCommand = new DelegateCommand(OnSaveSignalCommand);
        InitializeComponent();

        // windowsManager and othersWindowsManager are created by InitializeComponent, so the data
        // contexts can only be set after it.
        windowsManager.DataContext = _chartsVM;
        othersWindowsManager.DataContext = _othersVM;
    }

    public DelegateCommand CloseSignalCommand { get; set; }
    public void OnCloseSignalCommand()
    {
        _chartsVM?.CloseSignalCommand.Execute(null);
        _othersVM?.CloseSignalCommand.Execute(null);
        Close();
    }

    /// <summary>
    /// SaveLayoutCommand, ApplyCorrectToolWindowsStylesCommand and RestoreAttachedWindowsCommand
    /// are never assigned in this class. They must be set before saving or closing because they are
    /// executed without null checks.
    /// </summary>
    public DelegateCommand SaveLayoutCommand { get; set; }
    public DelegateCommand SaveSignalCommand { get; set; }

    public void OnSaveSignalCommand()
    {
        SaveLayoutCommand.Execute(null);
        _chartsVM?.SaveLayoutCommand.Execute(null);
        _othersVM?.SaveLayoutCommand.Execute(null);
        Close();
    }

    public DelegateCommand ApplyCorrectToolWindowsStylesCommand { get; set; }

    public DelegateCommand RestoreAttachedWindowsCommand { get; set; }

    public void OnRestoreAttachedWindows()
    {
        RestoreAttachedWindowsCommand.Execute(null);
    }

    /// <summary>
    /// Keeping this window topmost while a selected item is activated stops the activated pane or
    /// window from covering it. The after-event then clears Topmost and takes focus back.
    /// </summary>
    private void OnBeforeActivateSelectedEvent(object sender, EventArgs e)
    {
        Topmost = true;
    }

    private void OnAfterActivateSelectedEvent(object sender, EventArgs e)
    {
        Topmost = false;
        Activate();
    }

    /// <summary>
    /// Attached windows are restored first. Both view models then get their close signal before
    /// being unsubscribed and disposed, and tool window styles are reapplied last.
    /// </summary>
    private void WindowsManagerWindow_OnClosed(object sender, EventArgs e)
    {
        RestoreAttachedWindowsCommand.Execute(null);

        _chartsVM?.CloseSignalCommand.Execute(null);
        _othersVM?.CloseSignalCommand.Execute(null);

        if (_chartsVM != null)
        {
            _chartsVM.BeforeActivateSelectedEvent -= OnBeforeActivateSelectedEvent;
            _chartsVM.AfterActivateSelectedEvent -= OnAfterActivateSelectedEvent;
            _chartsVM.Dispose();
        }

        if (_othersVM != null)
        {
            _othersVM.BeforeActivateSelectedEvent -= OnBeforeActivateSelectedEvent;
            _othersVM.AfterActivateSelectedEvent -= OnAfterActivateSelectedEvent;
            _othersVM.Dispose();
        }

        ApplyCorrectToolWindowsStylesCommand.Execute(null);
    }

    private void windowsMangerWindowTabControl_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // SelectionChanged bubbles up from the inner lists as well. Checking the source limits
        // this to actual tab switches, which clear the selection of the tab being left.
        if (e.Source is TabControl)
        {
            if (chartsTabItem.IsSelected)
            {
                _othersVM.SelectedItem = null;
                _othersVM.Select((IList)null);
            }

            if (othersTabItem.IsSelected)
            {
                _chartsVM.SelectedItem = null;
                _chartsVM.Select((IList)null);
            }
        }
    }
}
