/*
 * The two permission flags a plugin config carries: trading and isolation.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class AlgoPluginPermissions
    {
        public bool TradeAllowed { get; set; }

        public bool Isolated { get; set; }
    }
}
