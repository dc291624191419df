/*
 * Hooks the algo library's logger factory up to the terminal logger through
 * AlgoLoggerAdapter.Create.
 */
using ZalraVo.Algo.Core.Lib;

namespace ZalraVo.Terminal.AlgoCommon.Logging
{
    public class AlgoLoggerFactory
    {
        public static void Initialize()
        {
            ZalraVo.Algo.Core.Lib.AlgoLoggerFactory.Init(AlgoLoggerAdapter.Create);
        }
    }
}
