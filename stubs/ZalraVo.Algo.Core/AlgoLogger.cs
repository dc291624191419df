// Stand-in for the ZalraVo algo engine (ZalraVo.Algo.Core), which is not part of this commit: the engine's logger contract and the factory the host installs for it.
using System;

namespace ZalraVo.Algo.Core.Lib
{
    public interface IAlgoLogger
    {
        void Debug(string msg);
        void Debug(string msgFormat, params object[] msgParams);
        void Info(string msg);
        void Info(string msgFormat, params object[] msgParams);
        void Error(string msg);
        void Error(Exception ex);
        void Error(Exception ex, string msg);
        void Error(Exception ex, string msgFormat, params object[] msgParams);
    }

    public static class AlgoLoggerFactory
    {
        /// <summary>
        /// The engine's parts take their named loggers from the factory installed here.
        /// </summary>
        public static Func<string, IAlgoLogger> Factory { get; private set; }

        public static void Init(Func<string, IAlgoLogger> loggerFactory)
        {
            Factory = loggerFactory;
        }
    }
}
