using Xunit;
using ZalraVo.Terminal.Common.Reports;
using ZalraVo.Terminal.PagesCollection.DailyAccountSnapshotsDialog;

namespace ZalraVo.Tests
{
    public class DailySnapshotsTests
    {
        [Fact]
        public void SnapshotRow_ShowsMarginLevelAsAFlooredPercent_AndNothingWithoutMargin()
        {
            var row = new GrossDailySnapshotViewModel(new DailyAccountSnapshot { MarginLevel = 12.34567 }, 2);
            var noMargin = new GrossDailySnapshotViewModel(new DailyAccountSnapshot { MarginLevel = double.PositiveInfinity }, 2);

            Assert.Equal("1234.56", row.MarginLevelAsString);
            Assert.Equal(string.Empty, noMargin.MarginLevelAsString);
        }
    }
}
