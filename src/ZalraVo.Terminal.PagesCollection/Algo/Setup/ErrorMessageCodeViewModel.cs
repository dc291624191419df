using System.ComponentModel;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Misc.ViewModels;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.Algo.Setup
{
    /// <summary>
    /// An input error of the setup and indicator dialogs; the message is the resource named by the
    /// code's Description.
    /// </summary>
    public class ErrorMessageCodeViewModel : ErrorViewModel
    {
        private readonly ErrorMessageCode _code;

        public ErrorMessageCodeViewModel(ErrorMessageCode code)
        {
            _code = code;
        }

        public override string Message => LocalizeDictionary.GetLocalizedString("Strings", _code.GetAttributeOfType<DescriptionAttribute>().Description, null);
    }
}
