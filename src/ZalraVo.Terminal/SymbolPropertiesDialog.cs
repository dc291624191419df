using System;
using System.Windows;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.SymbolProperties;

namespace ZalraVo.Terminal
{
    /// <summary>
    /// The properties of one symbol (the SymbolProperties panel) in a window of their own. The
    /// panel is unhooked from its view model when the window closes.
    /// </summary>
    public class SymbolPropertiesDialog : Window
    {
        private readonly SymbolProperties.SymbolProperties _view;

        public SymbolPropertiesDialog(IController controller, Symbol symbol, ShowMergerAndAcquisitionDetailsCallBackHandler showMergerAndAcquisitionDetails)
        {
            SymbolProperties = symbol;
            Title = symbol.DisplayName;
            Width = 520;
            Height = 600;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;

            _view = new SymbolProperties.SymbolProperties();
            _view.Init(controller, symbol, controller.GetAccountInfo(), showMergerAndAcquisitionDetails);
            Content = _view;
        }

        /// <summary>
        /// The symbol shown.
        /// </summary>
        public Symbol SymbolProperties { get; }

        protected override void OnClosed(EventArgs e)
        {
            _view.Reset();
            base.OnClosed(e);
        }
    }
}
