using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalraVo.Terminal.ControlsLibrary.SearchTextBox
{
    /// <summary>
    /// A text box that raises Search when Enter is pressed or its magnifier button is clicked. The
    /// text is left as it is; the handler reads it and may call Clear.
    /// </summary>
    public partial class SearchTextBox : TextBox
    {
        public static readonly RoutedEvent SearchEvent =
            EventManager.RegisterRoutedEvent("Search", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SearchTextBox));

        public SearchTextBox()
        {
            InitializeComponent();
        }

        public event RoutedEventHandler Search
        {
            add { AddHandler(SearchEvent, value); }
            remove { RemoveHandler(SearchEvent, value); }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                RaiseSearchEvent();
                e.Handled = true;
                return;
            }

            base.OnKeyDown(e);
        }

        private void SearchButton_OnClick(object sender, RoutedEventArgs e)
        {
            RaiseSearchEvent();
        }

        private void RaiseSearchEvent()
        {
            RaiseEvent(new RoutedEventArgs(SearchEvent, this));
        }
    }
}
