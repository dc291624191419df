/*
 * Lists a symbol's trading session states, pairing each with text keys read through Description
 * and the ExtraDescription attribute.
 */
using System.ComponentModel;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// Each member carries two localization keys: a primary one and an extra description.
    /// </summary>
    public enum SymbolSessionStatus
    {
        [Description("SymbolSessionStatus_Unknown"), ExtraDescription("SymbolSessionStatus_Unknown_2")]
        Unknown = 0,
        [Description("SymbolSessionStatus_OpenMain"), ExtraDescription("SymbolSessionStatus_OpenMain_2")]
        OpenMain = 1,
        [Description("SymbolSessionStatus_OpenAdditional"), ExtraDescription("SymbolSessionStatus_OpenAdditional_2")]
        OpenAdditional = 2,
        [Description("SymbolSessionStatus_Closed"), ExtraDescription("SymbolSessionStatus_Closed_2")]
        Closed = 3,
        /// <summary>
        /// NextOpen jumps to 13 and carries only a Description key, so a lookup of its extra key
        /// finds no attribute.
        /// </summary>
        [Description("SymbolSessionStatus_NextOpen")]
        NextOpen = 13,
    }
}
