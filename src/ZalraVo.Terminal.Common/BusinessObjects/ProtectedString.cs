using ZalraVo.Terminal.Common.Extensions;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// A secret kept only in protected form; each read unprotects it again.
    /// </summary>
    public class ProtectedString
    {
        private string _protectedValue;

        public string Value
        {
            get => _protectedValue.UnicodeUnprotect();
            set => _protectedValue = value.UnicodeProtect();
        }
    }
}
