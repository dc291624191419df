namespace ZalraVo.Terminal
{
    /// <summary>
    /// The actions of the symbol menus; SymbolsGridMenuClicked receives the member names as its
    /// keys.
    /// </summary>
    public enum SymbolsGridMenuKeys
    {
        ADVANCED_BOOK,
        TICKS,
        CHART,
        TNS,
        Quotes_Alert,
        SYMBOL_PROPERTIES,
        ALL_SYMBOLS_PROPERTIES,
        NEW_ORDER,
        STRATEGIES,
        SYMBOL_ADD_TO_FAVORITES,
        SYMBOL_HIDE,
        SYMBOL_HIDE_ALL,
        SYMBOL_SHOW_ALL,
        SYMBOL_RESET_TO_DEFAULT_LIST,
        OPEN_SYMBOLS,
        SAVE_SYMBOLS
    }
}
