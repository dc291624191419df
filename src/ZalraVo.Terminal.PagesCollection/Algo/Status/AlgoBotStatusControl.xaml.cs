/*
 * Backs a status view with a journal grid and tabs. The grid's Time column shows each log record's
 * preformatted time text, and switching to or from the logs tab raises an event with true or
 * false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.PagesCollection.Algo.Common;


namespace ZalraVo.Terminal.PagesCollection.Algo.Status
{
    /// <summary>
    /// Interaction logic for AlgoBotStatusControl.xaml
    /// </summary>
    public partial class AlgoBotStatusControl : UserControl
    {

        /// <summary>
        /// Raised with true when the logs tab becomes selected and false when it stops being
        /// selected.
        /// </summary>
        public event Action<bool> LogsTabSelectionChanged;

        public AlgoBotStatusControl()
        {
            InitializeComponent();

        }

        private void JournalGridControl_CustomColumnDisplayText(object sender, DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs e)
        {
            // Only the Time column is changed; rows of any other type keep their default text.
            if (e.Column.FieldName == "Time")
            {
                var rec = e.Row as AlgoLogRecordInfoViewModel;

                if (rec != null)
                {
                    e.DisplayText = rec.TimeStr;
                }
            }
        }

        private void tabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from nested selectors, so only events raised by a
            // TabControl are handled.
            if (e.Source is TabControl) {
                // A newly selected logs tab is checked first, so the removed item is looked at
                // only when the logs tab was not just added.
                if (e.AddedItems != null && e.AddedItems.Count > 0 && e.AddedItems[0] == this.logsTab) {
                    LogsTabSelectionChanged?.Invoke(true);
                } else  if (e.RemovedItems != null && e.RemovedItems.Count > 0 && e.RemovedItems[0] == this.logsTab) {
                    LogsTabSelectionChanged?.Invoke(false);
                }
            }
        }
    }

}
