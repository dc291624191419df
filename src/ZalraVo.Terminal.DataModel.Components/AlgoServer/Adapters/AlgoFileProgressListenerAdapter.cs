/*
 * Relays file-transfer progress from the IFileProgressListener interface to an
 * IAlgoFileProgressListener, passing each value through unchanged; with no listener both calls do
 * nothing.
 */
using ZalraVo.Algo.Server.PublicAPI;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.DataModel.Components.AlgoServer.Adapters
{
    internal class AlgoFileProgressListenerAdapter : IFileProgressListener
    {
        /// <summary>
        /// Wraps a null listener, giving callers a shared instance that ignores progress instead of
        /// passing null.
        /// </summary>
        public static AlgoFileProgressListenerAdapter NullInstance = new AlgoFileProgressListenerAdapter(null);

        private readonly IAlgoFileProgressListener _listener;


        public AlgoFileProgressListenerAdapter(IAlgoFileProgressListener listener)
        {
            _listener = listener;
        }


        void IFileProgressListener.Init(long initialProgress)
        {
            _listener?.Init(initialProgress);
        }

        void IFileProgressListener.IncrementProgress(long progressValue)
        {
            _listener?.IncrementProgress(progressValue);
        }
    }
}
