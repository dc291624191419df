using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.WPFNevronChart.API;

namespace ZalraVo.Terminal.PagesCollection.SelectItemDialog
{
    /// <summary>
    /// Lets the user pick one of several chart lines that lie under the cursor: one button per
    /// line, and a click hands that line on through LineSelected.
    /// </summary>
    public partial class SelectItemWnd : Window
    {
        private bool _isClosing;

        public event Action<IDynamicLabeledLine, bool> LineSelected;

        /// <summary>
        /// Whether the chooser was opened by a double click; it is passed on with the chosen line.
        /// </summary>
        public bool IsDoubleClick { get; set; }

        public SelectItemWnd()
        {
            InitializeComponent();
        }

        public void AddButton(IDynamicLabeledLine line, string title)
        {
            var button = new Button { Content = title, Tag = line, Margin = new Thickness(2), HorizontalContentAlignment = HorizontalAlignment.Left };
            button.Click += OnButtonClick;
            buttonsPanel.Children.Add(button);
        }

        /// <summary>
        /// May be called from a Closing handler, where a second Close would throw, so it closes
        /// only a window that is not closing already.
        /// </summary>
        public void CloseWnd()
        {
            if (!_isClosing)
                Close();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            _isClosing = true;
            base.OnClosing(e);
        }

        private void OnButtonClick(object sender, RoutedEventArgs e)
        {
            // The line is handed on before the window closes, because closing lets the page drop
            // its LineSelected handler.
            var line = (sender as Button)?.Tag as IDynamicLabeledLine;
            if (line != null)
                LineSelected?.Invoke(line, IsDoubleClick);
            CloseWnd();
        }
    }
}
