/*
 * View model with no state or behavior beyond what ViewModelBase provides.
 */
using ZalraVo.Terminal.Misc.ViewModels;

namespace ZalraVo.Terminal.PagesCollection.ModelessNewOrder.ViewModels;
public class ModelessNewOrderViewModel : ViewModelBase
{
    public ModelessNewOrderViewModel()
    {
    }
}
