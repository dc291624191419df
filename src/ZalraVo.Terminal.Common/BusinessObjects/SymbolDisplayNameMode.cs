/*
 * Shows a symbol's extended name (0) or its Name, which is described as ticker.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum SymbolDisplayNameMode
    {
        [Description("extendedName")]
        ExtendedName,

        [Description("ticker")]
        Name
    }
}
