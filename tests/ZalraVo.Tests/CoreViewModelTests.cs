/*
 * Checks that the clipboard row collection copies only the selected property rows. Each row
 * becomes its label and value joined by a tab, and rows are separated by the platform newline.
 */
using System;
using System.Collections.Generic;
using Xunit;
using ZalraVo.Terminal.ControlsLibrary.ClockPanel.ViewModels;
using ZalraVo.Terminal.Core.ViewModels;

namespace ZalraVo.Tests
{
    public class CoreViewModelTests
    {
        [Fact]
        public void ClipboardCollection_CopiesSelectedRowsAsTabSeparatedLines()
        {
            var first = new PropertyRow("Symbol:", "EURUSD", PropertyRowType.String);
            var second = new PropertyRow("Market:", "FX", PropertyRowType.String);
            var rows = new ClipboardCollectionViewModel(new[] { first, second, new PropertyRow("CEO:", "-", PropertyRowType.String) });

            // With nothing selected, the copy is an empty string even though the collection holds
            // three rows.
            Assert.Equal(string.Empty, rows.ToClipboardString());

            rows.SelectedItems.Add(first);
            rows.SelectedItems.Add(second);

            Assert.Equal("Symbol:\tEURUSD" + Environment.NewLine + "Market:\tFX", rows.ToClipboardString());
        }
    }
}
