/*
 * Groups indicators without outputs under a window entry that has no IndicatorWindow model and a
 * fixed id.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZalraVo.Terminal.Settings.Templates;

namespace ZalraVo.Terminal.PagesCollection.Indicators
{
    public class NotSpecifiedIndicatorWindowViewModel : BaseIndicatorWindowViewModel
    {
        /// <summary>
        /// Id -1 marks this entry. Window is always null here, so callers must check it before
        /// using the model.
        /// </summary>
        public const int NotSpecifiedWindowId = -1;

        public override IndicatorWindow Window => null;
        public override int WindowId => NotSpecifiedWindowId;
        public ObservableCollection<IndicatorWithoutOutputsViewModel> Indicators { get; }

        public NotSpecifiedIndicatorWindowViewModel(List<IndicatorWithoutOutputsViewModel> indicatorsWithoutOutputs)
        {
            Indicators = new ObservableCollection<IndicatorWithoutOutputsViewModel>(indicatorsWithoutOutputs);
        }
    }
}
