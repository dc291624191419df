using System.ComponentModel;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Misc.ViewModels;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.Algo.Setup
{
    /// <summary>
    /// The metadata error of a plugin property that can't be edited; the message is the resource
    /// named by the code's Description.
    /// </summary>
    public class AlgoPropertyErrorCodeViewModel : ErrorViewModel
    {
        private readonly AlgoPropertyErrorCode _code;

        public AlgoPropertyErrorCodeViewModel(AlgoPropertyErrorCode code)
        {
            _code = code;
        }

        public override string Message => LocalizeDictionary.GetLocalizedString("Strings", _code.GetAttributeOfType<DescriptionAttribute>().Description, null);
    }
}
