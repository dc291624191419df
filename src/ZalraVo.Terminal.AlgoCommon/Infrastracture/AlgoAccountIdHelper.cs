/*
 * Exposes account-id packing from a server and user id by delegating to AccountId.Pack.
 */
using ZalraVo.Algo.Domain;

namespace ZalraVo.Terminal.AlgoCommon.Infrastracture
{
    public static class AlgoAccountIdHelper
    {
        public static string PackAccountId(string server, string userId)
            => AccountId.Pack(server, userId);
    }
}
