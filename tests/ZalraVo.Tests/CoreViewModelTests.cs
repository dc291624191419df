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

            Assert.Equal(string.Empty, rows.ToClipboardString());

            rows.SelectedItems.Add(first);
            rows.SelectedItems.Add(second);

            Assert.Equal("Symbol:\tEURUSD" + Environment.NewLine + "Market:\tFX", rows.ToClipboardString());
        }

        [Fact]
        public void Clock_NotifiesTimeOncePerMinute()
        {
            var clock = new ClockViewModel { CityKey = "london" };
            var changes = new List<string>();
            clock.PropertyChanged += (s, e) => changes.Add(e.PropertyName);

            clock.Time = new DateTime(2024, 1, 1, 10, 0, 5);
            clock.Time = new DateTime(2024, 1, 1, 10, 0, 40);

            Assert.Single(changes, p => p == nameof(ClockViewModel.Time));
            Assert.Equal(5, clock.Time.Second);
        }
    }
}
