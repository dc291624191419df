/*
 * An immutable pair of a symbol's unique name and display name, fixed at construction.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class SymbolItem
    {
        public SymbolItem(string uniqueName, string displayName)
        {
            UniqueName = uniqueName;
            DisplayName = displayName;
        }
        public string UniqueName { get; }
        public string DisplayName { get; }
    }
}
