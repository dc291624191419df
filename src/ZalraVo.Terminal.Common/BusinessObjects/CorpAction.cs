using System;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    /// <summary>
    /// Describes one corporate action for display: its date, type, affected symbols and assets, a
    /// text description, and, in LinkToAction, the object it was built from.
    /// </summary>
    public class CorpAction : IEquatable<CorpAction>, ICloneable
    {
        public DateTime? Date { get; set; }
        public CorpActionTypes Type { get; set; }
        public Symbol Symbol { get; set; }
        public string Symbols { get; set; }
        public string Assets { get; set; }
        public string Description { get; set; }
        public object LinkToAction { get; set; }

        public bool Equals(CorpAction other)
        {
            if (other != null)
            {
                // LinkToAction is typed object, so == here compares references. Two actions match
                // only when they point to the same source object.
                if (Date == other.Date && Type == other.Type && Symbols == other.Symbols && Assets == other.Assets && Description == other.Description && LinkToAction == other.LinkToAction)
                    return true;
            }

            return false;
        }

        public object Clone()
        {
            // Copies Date, Type, Symbols, Assets, Description and LinkToAction, and LinkToAction
            // keeps the same reference.
            return new CorpAction()
            {
                Date = Date,
                Type = Type,
                Symbols = Symbols,
                Assets = Assets,
                Description = Description,
                LinkToAction = LinkToAction
            };
        }
    }
}
