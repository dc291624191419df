/*
 * Lists requested symbol books, each with a depth, and prints them compactly.
 */
namespace ZalraVo.Terminal.Common.Reports
{
    public class SymbolBook
    {
        public string Symbol { get; set; }
        public int Depth { get; set; }
    }

    public class RequestedBooksReport : Report
    {
        public RequestedBooksReport(IEnumerable<SymbolBook> books)
        {
            // Copies the sequence, so later changes to the caller's collection don't reach Books.
            // A null sequence makes the List constructor throw.
            Books = new List<SymbolBook>(books);
        }

        public List<SymbolBook> Books { get; }

        public override string ToString()
        {
            var sb = new StringBuilder("{");
            var first = true;

            foreach (var book in Books)
            {
                // The null separator prints as nothing for the first book. For example, EURUSD/5
                // and GBPUSD/10 give "{EURUSD/5, GBPUSD/10}", and no books give "{}".
                sb.AppendFormat("{0}{1}/{2}", first ? null : ", ", book.Symbol, book.Depth);
                first = false;
            }

            sb.Append("}");

            return sb.ToString();
        }
    }
}
