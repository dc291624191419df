/*
 * Symbol choice by name and origin, with a copying Clone and a placeholder for the main symbol.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class AlgoSymbolConfig
    {
        public string Name { get; set; }

        public AlgoSymbolOrigin Origin { get; set; }


        public AlgoSymbolConfig Clone() => new AlgoSymbolConfig { Name = Name, Origin = Origin };


        public static class SpecialSymbols
        {
            public const string MainSymbolName = "[Main Symbol]";


            /// <summary>
            /// Returns a new instance on every access, so callers may change it freely.
            /// </summary>
            public static AlgoSymbolConfig MainSymbolPlaceholder =>
                new AlgoSymbolConfig { Name = MainSymbolName, Origin = AlgoSymbolOrigin.Token };
        }
    }
}
