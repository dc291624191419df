/*
 * Bundles the metadata needed to set up an algorithm and resolves which default symbol to use.
 */
using System.Linq;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class AlgoSetupMetadata
    {
        public AlgoApiMetadataInfo Api { get; }

        public AlgoMappingCollectionInfo Mappings { get; }

        public AlgoAccountMetadataInfo Account { get; }

        public AlgoSetupContextInfo Context { get; }

        public AlgoSymbolConfig DefaultSymbol { get; }


        public AlgoSetupMetadata(AlgoApiMetadataInfo api, AlgoMappingCollectionInfo mappings, AlgoAccountMetadataInfo account, AlgoSetupContextInfo context)
        {
            Api = api;
            Mappings = mappings;
            Account = account;
            Context = context;

            // With no account symbol list the context default wins; otherwise it is kept only if
            // the list holds an equal symbol, else the account default is used. Account and
            // context must be non-null.
            DefaultSymbol = account.Symbols == null
                ? context.DefaultSymbol
                : account.Symbols.Any(s => s.Equals(context.DefaultSymbol)) ? context.DefaultSymbol : account.DefaultSymbol;
        }
    }
}
