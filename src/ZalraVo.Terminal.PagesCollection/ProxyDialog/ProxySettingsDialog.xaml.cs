using System;
using System.Windows;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.PagesCollection.ProxyDialog
{
    /// <summary>
    /// Interaction logic for ProxySettingsDialog.xaml: edits the proxy of the connection settings.
    /// Whether the proxy is used at all is switched in the settings dialog.
    /// </summary>
    public partial class ProxySettingsDialog : Window
    {
        public ProxySettingsDialog()
        {
            InitializeComponent();

            var connection = Config.Instance.Connection;
            proxyTypeComboBox.ItemsSource = Enum.GetValues(typeof(ProxyTypes));
            proxyTypeComboBox.SelectedItem = connection.ProxyType;
            proxyServerTextBox.Text = connection.ProxyServer;
            proxyPortTextBox.Text = connection.ProxyPort?.ToString();
            proxyLoginTextBox.Text = connection.ProxyLogin;
            proxyPasswordBox.Password = connection.ProxyPassword;
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            // An empty port clears it; any other text must be a port number.
            int? port = null;
            if (!string.IsNullOrWhiteSpace(proxyPortTextBox.Text))
            {
                if (!int.TryParse(proxyPortTextBox.Text.Trim(), out var value) || value <= 0 || value > 65535)
                {
                    proxyPortTextBox.Focus();
                    return;
                }
                port = value;
            }

            var connection = Config.Instance.Connection;
            connection.ProxyType = (ProxyTypes)proxyTypeComboBox.SelectedItem;
            connection.ProxyServer = proxyServerTextBox.Text;
            connection.ProxyPort = port;
            connection.ProxyLogin = proxyLoginTextBox.Text;
            connection.ProxyPassword = proxyPasswordBox.Password;

            DialogResult = true;
        }
    }
}
