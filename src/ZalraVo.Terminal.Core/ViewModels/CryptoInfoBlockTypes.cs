/*
 * Lists the two kinds of info block: a text block or a table.
 */
using System.Linq.Expressions;

namespace ZalraVo.Terminal.Core.ViewModels
{
    public enum CryptoInfoBlockTypes
    {
        TextBlock,
        Table
    }
}
