/*
 * Tracks a keyboard-driven symbol search made of a typed mask, a chosen symbol and a position.
 * HandleKey edits that state one key at a time, and its return value tells the caller whether a
 * mask remains to search with.
 */
using System.Globalization;
using System.Windows.Input;
using ZalraVo.Terminal.Misc.Extensions;

namespace ZalraVo.Terminal.SymbolsGrid
{
    internal class SearchSymbolContext
    {
        public int Position { get; set; } = 0;
        public string Mask { get; set; } = string.Empty;
        public string Symbol { get; set; } = string.Empty;

        public SearchSymbolContext(int pos, string mask, string symbol = null)
        {
            Init(pos, mask, symbol);
        }
        public SearchSymbolContext(SearchSymbolContext context) 
            :this(context.Position, context.Mask, context.Symbol)
        { 
        }

        /// <summary>
        /// Overwrites all three property initializers, so omitting symbol leaves Symbol null rather
        /// than empty.
        /// </summary>
        public void Init(int pos, string mask, string symbol = null)
        {
            Position = pos;
            Mask = mask;
            Symbol = symbol;
        }

        public bool HandleKey(Key key)
        {
            char updateChar = ' ';
            if (key.GetCharFromKey() is char keyChar)
            {
                // Printable keys are upper-cased invariantly, so typing "a" then "b" gives Mask
                // "AB".
                if (char.IsLetterOrDigit(keyChar) || char.IsSymbol(keyChar) || char.IsPunctuation(keyChar) || char.IsSeparator(keyChar))
                {
                    updateChar = char.ToUpper(keyChar, CultureInfo.InvariantCulture);
                    Mask += updateChar.ToString();
                    return true;
                }
            }
            if (key == Key.Back)
            {
                if (!string.IsNullOrEmpty(Mask))
                    Mask = Mask.Substring(0, Mask.Length - 1);

                // Erasing the last character also drops the chosen symbol, so the next search
                // starts fresh.
                if (string.IsNullOrEmpty(Mask))
                    Symbol = Mask;

                return !string.IsNullOrEmpty(Mask);
            }
            else if (key == Key.Enter)
            {
                // Enter copies the chosen symbol into Mask but still returns false.
                if (!string.IsNullOrEmpty(Symbol))
                    Mask = Symbol;
            }
            else if (key == Key.Escape)
            {
                Mask = string.Empty;
                Symbol = string.Empty;
            }
            return false;
        }

        public void Clear()
        {
            Position = 0;
            Mask = Symbol = string.Empty;
        }

        public override string ToString()
        {
            return $"{Position}, {Mask}, {Symbol}";
        }
    }
}
