using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Comparers;
using ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

namespace ZalraVo.Tests
{
    // The history controllers of ZalraVo.Terminal.PagesCollection can't be built here (their base makes a WPF Border and the
    // chart interfaces carry WPF colours), so their rules are tested in the cache and range
    // classes of ZalraVo.Terminal.Common that they call.
    public class ChartRulesTests
    {
        private static EasyPairBar Bar(long time) => new EasyPairBar(new EasyBar(time, 1.0), null);

        [Fact]
        public void HistoryCache_NewerBarsReplaceTheOverlappingTailWithinTheCap()
        {
            var cache = new CacheItemsArray<EasyPairBar>(4);
            cache.AddRangeAndMerge(new[] { Bar(1), Bar(2), Bar(3), Bar(4) }, EasyPairBarComparer.Instance);
            NotifyCollectionChangedEventArgs added = null;
            cache.CollectionChanged += (s, e) => added = e;

            var newThree = Bar(3);
            cache.AddRangeAndMerge(new[] { newThree, Bar(5), Bar(6) }, EasyPairBarComparer.Instance);

            // 3 and 4 give way to the server's bars, 1 goes to keep four bars.
            Assert.Equal(new long[] { 2, 3, 5, 6 }, cache.Select(b => b.Time));
            Assert.Same(newThree, cache[1]);
            Assert.Equal(1, added.NewStartingIndex);
        }

        [Fact]
        public void HistoryCache_BackFillPrependsOlderBarsAndKeepsTheStoredBoundaryBar()
        {
            var cache = new CacheItemsArray<EasyPairBar>(100);
            var storedFour = Bar(4);
            cache.AddRange(new[] { storedFour, Bar(5), Bar(6) });

            cache.InsertAtStartRangeAndMerge2(new[] { Bar(1), Bar(2), Bar(3), Bar(4) }, EasyPairBarComparer.Instance);

            Assert.Equal(new long[] { 1, 2, 3, 4, 5, 6 }, cache.Select(b => b.Time));
            Assert.Same(storedFour, cache[3]);
        }

        [Fact]
        public void HistoryCache_AnotherThreadsAddWaitsForTheExternalReadLock()
        {
            var cache = new CacheItemsArray<EasyPairBar>(100);
            cache.ExternalReadLock();

            var add = Task.Run(() => cache.Add(Bar(1)));

            Assert.False(add.Wait(200));
            cache.ExternalReadUnLock();
            Assert.True(add.Wait(5000));
            Assert.Single(cache);
        }

        [Fact]
        public void TradeVolumes_AskOnlyForTheBarsNotLoadedYet()
        {
            var info = new VolumeByLastSymbolInfo { SymbolName = "EURUSD_L", IsShowTradeVolumes = true };
            var t = new DateTime(2026, 1, 5, 10, 0, 0);

            // Nothing loaded: all bars, backwards from one period past the last.
            Assert.True(info.GetTimeRangeForRequestAndCorrectFromTo(BarPeriod.M1, t, t.AddMinutes(10), 11, out var from, out var count));
            Assert.Equal((t.AddMinutes(11), -11), (from, count));

            // Scrolled left by five bars: only those five, backwards from the bar before the loaded ones.
            Assert.True(info.GetTimeRangeForRequestAndCorrectFromTo(BarPeriod.M1, t.AddMinutes(-5), t.AddMinutes(10), 16, out from, out count));
            Assert.Equal((t.AddMinutes(-1), -5), (from, count));

            // Three new bars on the right.
            Assert.True(info.GetTimeRangeForRequestAndCorrectFromTo(BarPeriod.M1, t.AddMinutes(-5), t.AddMinutes(13), 19, out from, out count));
            Assert.Equal((t.AddMinutes(14), -3), (from, count));

            // All loaded: no request.
            Assert.False(info.GetTimeRangeForRequestAndCorrectFromTo(BarPeriod.M1, t, t.AddMinutes(13), 14, out _, out count));
            Assert.Equal(0, count);
        }

        private class TrendLineByAngle : ITrendLineByAngleParameters
        {
            public DateTime Time1 { get; set; }
            public double Value1 { get; set; }
            public DateTime Time2 { get; set; }
            public double Value2 { get; set; }
            public bool IsRay { get; set; }
            public double Angle { get; set; }
        }

        [Fact]
        public void ShapeParameters_TextIsShownWithoutExponentAndOnlyNumbersReachTheShape()
        {
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                var shape = new TrendLineByAngle { Value1 = 0.00001, Angle = 30 };
                var vm = new ParametersTrendlineByAngleTabViewModel(shape);

                Assert.Equal("0.00001", vm.Value1Str);

                vm.AngleStr = "45.5";
                Assert.Equal(45.5, shape.Angle);

                // Text that is no number stays in the box and leaves the shape as it was.
                vm.AngleStr = "45.5x";
                Assert.Equal(45.5, shape.Angle);
                Assert.Equal("45.5x", vm.AngleStr);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
