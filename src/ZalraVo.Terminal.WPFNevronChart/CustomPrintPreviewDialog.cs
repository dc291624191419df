using System.Linq;
using System.Windows.Forms;

namespace ZalraVo.Terminal.WPFNevronChart
{
    /// <summary>
    /// A print preview whose print button closes the preview with OK instead of printing, so the
    /// caller prints the document itself with the settings it chose.
    /// </summary>
    internal class CustomPrintPreviewDialog : PrintPreviewDialog
    {
        public CustomPrintPreviewDialog()
        {
            var toolStrip = Controls.OfType<ToolStrip>().FirstOrDefault();
            if (toolStrip == null || toolStrip.Items.Count == 0)
                return;
            // The preview's own print button is the first item of its tool strip.
            var printButton = toolStrip.Items[0];
            var okButton = new ToolStripButton(printButton.Text, printButton.Image)
            {
                ToolTipText = printButton.ToolTipText,
                DisplayStyle = printButton.DisplayStyle
            };
            okButton.Click += (sender, e) =>
            {
                DialogResult = DialogResult.OK;
                Close();
            };
            printButton.Visible = false;
            toolStrip.Items.Insert(0, okButton);
        }
    }
}
