/*
 * Hosts a view model in a dialog that lists symbols and shows the properties of the selected one.
 * The constructor subscribes to five view model events. Requests to show a symbol's properties
 * pass through a ThrottleActionHelper built with a 100 ms interval, and that helper calls
 * DoInitSymbolProperties to fill the properties control. The view model's UnsubscribeEvents event
 * tears this down: it detaches the handlers, resets the control and disposes the helper.
 */
using System;
using System.Windows;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.SymbolProperties;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.SymbolsInfoDialog;

public partial class SymbolsInfoDialog
{
    /// <summary>
    /// Interval given to the helper that gates property initialisation.
    /// </summary>
    private readonly TimeSpan _initSymbolPropertiesInterval = TimeSpan.FromMilliseconds(100);
    private SymbolsInfoViewModel _viewModel;
    private ShowMergerAndAcquisitionDetailsCallBackHandler _showMergerAndAcquisitionDetailsCallBack;
    /// <summary>
    /// Set to null once the dialog tears down, so later property requests are dropped by the
    /// null-conditional call.
    /// </summary>
    private ThrottleActionHelper<(IController, string, AccountInfo)> _initSymbolPropertiesHelper;

    public SymbolsInfoDialog(
        SymbolsInfoViewModel viewModel,
        ShowMergerAndAcquisitionDetailsCallBackHandler showMergerAndAcquisitionDetailsCallBack)
    {
        InitializeComponent();

        _initSymbolPropertiesHelper =
            new ThrottleActionHelper<(IController, string, AccountInfo)>(
                _initSymbolPropertiesInterval,
                DoInitSymbolProperties);

        _viewModel = viewModel;

        // Each handler is removed before it is added, so this dialog attaches at most one copy of
        // it.
        _viewModel.UnsubscribeEvents -= ViewModelOnUnsubscribeEvents;
        _viewModel.UnsubscribeEvents += ViewModelOnUnsubscribeEvents;

        _viewModel.CloseWindow -= ViewModelOnCloseWindow;
        _viewModel.CloseWindow += ViewModelOnCloseWindow;

        _viewModel.InitSymbolProperties -= ViewModelOnInitSymbolProperties;
        _viewModel.InitSymbolProperties += ViewModelOnInitSymbolProperties;

        _viewModel.SelectedItemChanged -= ScrollIntoView;
        _viewModel.SelectedItemChanged += ScrollIntoView;

        _viewModel.SymbolsCountLimitMessageEvent -= ViewModelOnSymbolsCountLimitMessageEvent;
        _viewModel.SymbolsCountLimitMessageEvent += ViewModelOnSymbolsCountLimitMessageEvent;

        DataContext = viewModel;

        _showMergerAndAcquisitionDetailsCallBack = showMergerAndAcquisitionDetailsCallBack;
    }

    public SymbolsInfoViewModel ViewModel => _viewModel;

    private void ViewModelOnCloseWindow()
    {
        Close();
    }

    /// <summary>
    /// After this runs, ViewModelOnInitSymbolProperties does nothing, because the helper is null
    /// and its call is null-conditional.
    /// </summary>
    private void ViewModelOnUnsubscribeEvents()
    {
        if (_viewModel is not null)
        {
            _viewModel.UnsubscribeEvents -= ViewModelOnUnsubscribeEvents;
            _viewModel.InitSymbolProperties -= ViewModelOnInitSymbolProperties;
            _viewModel.SelectedItemChanged -= ScrollIntoView;
            _viewModel.CloseWindow -= ViewModelOnCloseWindow;
            _viewModel.SymbolsCountLimitMessageEvent -= ViewModelOnSymbolsCountLimitMessageEvent;
        }

        // Clears the properties control. The callback reference is dropped so it can no longer be
        // passed on to the control.
        symbolPropertiesControl?.Reset();
        _showMergerAndAcquisitionDetailsCallBack = null;
        _initSymbolPropertiesHelper?.Dispose();
        _initSymbolPropertiesHelper = null;
    }

    private void ScrollIntoView(SymbolItemViewModel item)
    {
        if (item is not null)
        {
            symbolsDataGrid.ScrollIntoView(item);
        }
    }

    private void ViewModelOnInitSymbolProperties(IController controller, string symbolName, AccountInfo accountInfo)
    {
        // Stamps each request with the current UTC time before handing it to the helper, which
        // invokes DoInitSymbolProperties.
        _initSymbolPropertiesHelper?.Invoke(DateTime.UtcNow, (controller, symbolName, accountInfo));
    }

    private void DoInitSymbolProperties((IController, string, AccountInfo) args)
    {
        var (controller, symbolName, accountInfo) = args;
        // The controller is cast directly to IStorages, so one that does not implement it throws.
        // A null controller or an unknown symbol leaves the control unchanged.
        var symbol = controller is not null ? ((IStorages)controller).GetSymbolsDataStorage().Get(symbolName, false) : null;
        if (symbol is not null)
        {
            symbolPropertiesControl.Init(controller, symbol, accountInfo, _showMergerAndAcquisitionDetailsCallBack);
        }
    }

    private void ViewModelOnSymbolsCountLimitMessageEvent(string message)
    {
        // Modal warning owned by this dialog and centred on it. Its title is the "symbols" entry
        // of the "Strings" resource dictionary.
        var dialog = new OkDialog(
            message,
            LocalizeDictionary.GetLocalizedString("Strings", "symbols", null),
            System.Drawing.SystemIcons.Warning)
        { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterOwner };

        dialog.ShowDialog();
    }

    /// <summary>
    /// These forwarding methods do nothing when their target is null.
    /// </summary>
    public void UpdateLanguage()
    {
        symbolPropertiesControl?.ViewModel?.UpdateLanguage();
    }

    public void UpdateAssetLogos()
    {
        _viewModel?.UpdateAssetLogos();
    }

    public void UpdateTradeSessionStatus(SessionInfo info)
    {
        _viewModel?.UpdateTradeSessionStatus(info);
    }

    public void UpdateDefaultSettings()
    {
        _viewModel?.UpdateDefaultSettings();
    }
}
