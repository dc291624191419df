/*
 * One converter instance is shared per controller: GetInstance keeps it while the same controller
 * is passed and builds a replacement when it changes. Convert ignores the bound value and asks the
 * controller for the server's funding status on every conversion.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.Navigator
{
    /// <summary>
    /// "Add Funds" shows for a server (the parameter) whose demo or broker funding the controller
    /// reports as available.
    /// </summary>
    public class AddFundsVisibilityConverter : IValueConverter
    {
        private static AddFundsVisibilityConverter _instance;

        private readonly IGuiControl _controller;

        private AddFundsVisibilityConverter(IGuiControl controller)
        {
            _controller = controller;
        }

        public static AddFundsVisibilityConverter GetInstance(IGuiControl controller)
        {
            // A different controller replaces the shared instance; callers holding the old one
            // keep it.
            if (_instance == null || _instance._controller != controller)
                _instance = new AddFundsVisibilityConverter(controller);

            return _instance;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var serverName = parameter as string;
            // No controller, or a null or empty server name, gives Collapsed.
            if (_controller == null || string.IsNullOrEmpty(serverName))
                return Visibility.Collapsed;

            var funding = _controller.GetDemoServerFundingStatus(serverName);

            // A null funding status also collapses the item.
            return funding != null && (funding.IsFundingAvailable || funding.IsBrokerFundingAvailable)
                ? Visibility.Visible
                : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way binding only.
            throw new NotSupportedException();
        }
    }
}
