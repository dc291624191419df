/*
 * Wraps an indicator window and its line view-models, ordered by the window's saved series order.
 * The order is written back to the window whenever it is rebuilt or changed.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZalraVo.Terminal.Settings.Templates;

namespace ZalraVo.Terminal.PagesCollection.Indicators
{
    public class IndicatorWindowViewModel : BaseIndicatorWindowViewModel
    {
        public override IndicatorWindow Window { get; }
        public override int WindowId => Window.WindowId;
        public ObservableCollection<ExtendedIndicatorLineViewModel> IndicatorLines { get; }

        public IndicatorWindowViewModel(IndicatorWindow window, List<ExtendedIndicatorLineViewModel> lines)
        {
            Window = window;

            // fix lines order, so that lines from non-existing indicators are not included
            var orderedLines = new List<ExtendedIndicatorLineViewModel>();
            // Reconciles the saved order with the lines present. For saved [A, X, B] and lines B,
            // A, C, X is dropped because no line has that name, and C is appended, giving [A, B,
            // C].
            var linesOrder = new List<string>(window.OutputSeries);
            for (int i = 0; i < linesOrder.Count; i++)
            {
                // A name with no matching line is removed, and the index steps back so the name
                // shifted into its place is not skipped.
                if (lines.FirstOrDefault(l => l.SeriesName == linesOrder[i]) == null)
                    linesOrder.RemoveAt(i--);
            }
            foreach (var line in lines)
            {
                if (!linesOrder.Contains(line.SeriesName))
                    linesOrder.Add(line.SeriesName);
            }
            for (int i = 0; i < linesOrder.Count; i++)
            {
                var line = lines.FirstOrDefault(l => l.SeriesName == linesOrder[i]);
                if (line != null)
                    orderedLines.Add(line);
            }

            Window.OutputSeries = linesOrder; // update order in the model if it was fixed
            IndicatorLines = new ObservableCollection<ExtendedIndicatorLineViewModel>(orderedLines);
        }

        public void UpdateIndicatorLines()
        {
            // Call after reordering IndicatorLines so the window model stores the new series
            // order.
            Window.OutputSeries = IndicatorLines.Select(lineVm => lineVm.SeriesName).ToList();
            RaisePropertyChanged(nameof(IndicatorLines));
        }
    }
}
