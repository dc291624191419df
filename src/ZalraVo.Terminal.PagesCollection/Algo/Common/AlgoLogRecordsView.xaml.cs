/*
 * A user control that lists algo log records in a DevExpress grid and shows each record's Time
 * column as the row's preformatted TimeStr instead of the grid's default formatting.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using System.Windows.Controls;

namespace ZalraVo.Terminal.PagesCollection.Algo.Common
{
    public partial class AlgoLogRecordsView : UserControl
    {
        public AlgoLogRecordsView()
        {
            InitializeComponent();
        }

        private void JournalGridControl_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == nameof(AlgoLogRecordInfoViewModel.Time))
            {
                // Rows of any other type, and all other columns, keep the grid's default text.
                if (e.Row is AlgoLogRecordInfoViewModel journalEntry)
                    e.DisplayText = journalEntry.TimeStr;
            }
        }
    }
}
