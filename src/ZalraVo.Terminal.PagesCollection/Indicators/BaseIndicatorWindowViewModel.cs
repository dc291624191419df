/*
 * Abstract view-model base that exposes an indicator window and its numeric id to derived window
 * view-models.
 */
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Templates;

namespace ZalraVo.Terminal.PagesCollection.Indicators
{
    public abstract class BaseIndicatorWindowViewModel : ViewModelBase
    {
        public abstract IndicatorWindow Window { get; }
        public abstract int WindowId { get; }
    }
}
