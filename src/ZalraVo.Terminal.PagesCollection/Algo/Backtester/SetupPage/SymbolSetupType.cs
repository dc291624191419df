/*
 * Three symbol setup roles; Main is declared first, so it is the default value.
 */
namespace ZalraVo.Terminal.PagesCollection.Algo.Backtester.SetupPage
{
    public enum SymbolSetupType { Main, Additional, MainShadow }
}
