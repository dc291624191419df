using System;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Core.Interfaces;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.News.ViewModels
{
    /// <summary>
    /// Base of the news grids (stock events, calendar, feeds): the rows under _itemsLockObj, the
    /// loading state the tab shows, the grid settings and the commands every grid offers. Refresh
    /// and the data-service settings are left to the news view model, which listens to RefreshEvent
    /// and OpenFdsSettingsEvent. The grid registers its service through the view model's service
    /// container; GridService is null until it has.
    /// </summary>
    public abstract class StockEventsViewModel<T> : CollectionViewModelBase<T>, IClipboardSupportable, ISupportServices
        where T : class
    {
        protected readonly IController _controller;
        protected readonly object _itemsLockObj = new object();
        private readonly ToolboxDevExpressGridConfig _toolboxConfig;
        private IServiceContainer _serviceContainer;
        private bool _isLoading;
        private bool _isItemsLoaded;
        private int _totalItemsCount;

        public event Action RefreshEvent = delegate { };
        public event Action OpenFdsSettingsEvent = delegate { };

        protected StockEventsViewModel(IController controller, ToolboxDevExpressGridConfig toolboxGridConfig)
        {
            _controller = controller;
            _toolboxConfig = toolboxGridConfig;

            RefreshCommand = new DelegateCommand(() => RefreshEvent());
            OpenFdsSettingsCommand = new DelegateCommand(() => OpenFdsSettingsEvent());
            CopySelectionToClipboardCommand = new DelegateCommand(OnCopySelectionToClipboard, () => SelectedItems.Count > 0);
            ChangeGridLinesVisibilityCommand = new DelegateCommand(() => GridLines = !GridLines);
        }

        public IServiceContainer ServiceContainer => _serviceContainer ?? (_serviceContainer = new ServiceContainer(this));

        protected IGridService GridService => ServiceContainer.GetService<IGridService>();

        public DelegateCommand RefreshCommand { get; }
        public DelegateCommand OpenFdsSettingsCommand { get; }
        public DelegateCommand CopySelectionToClipboardCommand { get; }
        public DelegateCommand ChangeGridLinesVisibilityCommand { get; }

        /// <summary>
        /// True while a request for the rows is on its way; the grid shows its loading sign.
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                if (_isLoading == value)
                    return;
                _isLoading = value;
                RaisePropertyChanged(nameof(IsLoading));
            }
        }

        /// <summary>
        /// True once an answer has come, even an empty one; loading ends with it.
        /// </summary>
        public bool IsItemsLoaded
        {
            get { return _isItemsLoaded; }
            set
            {
                if (value)
                    IsLoading = false;
                if (_isItemsLoaded == value)
                    return;
                _isItemsLoaded = value;
                RaisePropertyChanged(nameof(IsItemsLoaded));
            }
        }

        public bool GetIsAnyItemsLoaded()
        {
            lock (_itemsLockObj)
                return IsItemsLoaded || Items.Any();
        }

        public int TotalItemsCount
        {
            get { return _totalItemsCount; }
            private set
            {
                if (_totalItemsCount == value)
                    return;
                _totalItemsCount = value;
                RaisePropertyChanged(nameof(TotalItemsCount));
                RaisePropertyChanged(nameof(HeaderUpperStr));
            }
        }

        /// <summary>
        /// The row count shown beside the tab title; empty while there are no rows.
        /// </summary>
        public string HeaderUpperStr => TotalItemsCount > 0 ? TotalItemsCount.ToString() : string.Empty;

        protected void UpdateTotalItemsCount()
        {
            TotalItemsCount = Items.Count;
            GridService?.RefreshGrid();
        }

        public bool GridLines
        {
            get { return _toolboxConfig?.GridLines ?? true; }
            set
            {
                if (_toolboxConfig == null || _toolboxConfig.GridLines == value)
                    return;
                _toolboxConfig.GridLines = value;
                RaisePropertyChanged(nameof(GridLines));
            }
        }

        protected override void SelectionChanged()
        {
            UpdateCommands();
        }

        /// <summary>
        /// Runs after every change of the selection; grids with selection-dependent menus extend it.
        /// </summary>
        protected virtual void UpdateCommands()
        {
        }

        private void OnCopySelectionToClipboard()
        {
            try
            {
                Clipboard.SetText(ToClipboardString());
            }
            catch { }
        }

        public abstract string ToClipboardString();
    }
}
