namespace ZalraVo.Algo.Domain
{
    /// <summary>
    /// A symbol's quotes subscribed to a book depth; a negative depth drops the symbol.
    /// </summary>
    public sealed partial class QuoteSubUpdate
    {
        public QuoteSubUpdate(string symbol, int depth) : this()
        {
            Symbol = symbol;
            Depth = depth;
        }

        public bool IsUpsertAction => Depth >= 0;

        public bool IsRemoveAction => Depth < 0;
    }

    /// <summary>
    /// A symbol's bars of a timeframe subscribed (the change flag set) or dropped.
    /// </summary>
    public sealed partial class BarSubUpdate
    {
        public bool IsUpsertAction => ChangeFlag;

        public bool IsRemoveAction => !ChangeFlag;
    }
}
