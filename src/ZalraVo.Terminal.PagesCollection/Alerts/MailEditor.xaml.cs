/*
 * Lets the user edit a mail's subject and body before sending, then hands both back as one string.
 * The Body setter turns the alert's line-feed markers into real new lines for the rich text box.
 * OutputText does the reverse, trims trailing new lines and joins subject and body with
 * Alert.MailSourceSplitter. Enter inserts a line break instead of starting a new paragraph.
 */
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using ZalraVo.Terminal.Common.BusinessObjects;
namespace ZalraVo.Terminal.PagesCollection.Alerts
{
    public partial class MailEditor
    {
        private static char CrChar = '\r';
        private static char LfChar = '\n';

        public MailEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Write-only; the subject is read back only through OutputText.
        /// </summary>
        public string Subject
        {
            set { txtSubj.Text = value; }
        }

        public string Body
        {
            set
            {
                var bodyParsed = Alert.ReplaceLineFeedSymbolWithNewLine(value);
                richTextBoxBody.Document.Blocks.Clear();
                // The whole body is placed in a single paragraph, replacing any earlier content.
                richTextBoxBody.Document.Blocks.Add(new Paragraph(new Run(bodyParsed)));
            }
        }
  
        private void BtnSend_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        public string OutputText
        {
            get
            {
                // The text of a whole document range can end with new line characters for the
                // final paragraph, which the trim below removes.
                var text = new TextRange(richTextBoxBody.Document.ContentStart, richTextBoxBody.Document.ContentEnd).Text;
                text = TrimEndNewLineSymbols(text);
                text = Alert.ReplaceNewLineSymbolWithLineFeed(text);
                return txtSubj.Text + Alert.MailSourceSplitter + text;
            }
        }

        private void MailEditor_OnLoaded(object sender, RoutedEventArgs e)
        {
            DialogResult = null;
        }

        #region Private methods

        private void RichTextBoxBody_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // When 'Enter' key is pressed - ignore it and add new line return to 'richTextBoxBody'
                var newLineInsertDynamicEnd = richTextBoxBody.Selection.Start.InsertLineBreak();
                richTextBoxBody.Selection.Select(newLineInsertDynamicEnd, newLineInsertDynamicEnd);
                // Marking the key handled stops the rich text box from also inserting its own
                // paragraph break.
                e.Handled = true;
            }
        }

        private static string TrimEndNewLineSymbols(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return input;
            }

            // Example: "Hi\r\n\r\n" passes this check, and the loop strips the four trailing
            // characters, giving "Hi".
            if (input == System.Environment.NewLine)
            {
                return string.Empty;
            }

            var inputCharList = input.ToCharArray().ToList();
            while (inputCharList.Count > 0 &&
                   (inputCharList[inputCharList.Count - 1] == CrChar ||
                    inputCharList[inputCharList.Count - 1] == LfChar))
            {
                inputCharList.RemoveAt(inputCharList.Count - 1);
            }

            return new string(inputCharList.ToArray());
        }

        #endregion
    }
}
