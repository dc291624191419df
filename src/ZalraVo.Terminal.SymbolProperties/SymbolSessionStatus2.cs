/*
 * Names a symbol session's status as unknown, open or closed.
 */
namespace ZalraVo.Terminal.SymbolProperties
{
    public enum SymbolSessionStatus2
    {
        /// <summary>
        /// The default value zero matches none of these members.
        /// </summary>
        Unknown = -1,
        Open = 2,
        Closed = 3,
    }
}
