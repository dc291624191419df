// Stand-in for the ZalraVo servers, which are not part of this commit: how each stand-in server program (AlgoServer, trading server, HTTP services, update service) waits to be stopped.
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace ZalraVo
{
    internal static class StandInStop
    {
        /// <summary>
        /// Completes on Enter, Ctrl+C or SIGTERM. Without a console (started in the background) the
        /// input ends at once: only a signal stops it then.
        /// </summary>
        public static async Task WaitAsync()
        {
            var stop = new TaskCompletionSource<bool>();
            Action<PosixSignalContext> onSignal = context =>
            {
                context.Cancel = true;
                stop.TrySetResult(true);
            };
            using var interrupt = PosixSignalRegistration.Create(PosixSignal.SIGINT, onSignal);
            using var terminate = PosixSignalRegistration.Create(PosixSignal.SIGTERM, onSignal);
            _ = Task.Run(() =>
            {
                if (Console.ReadLine() != null)
                    stop.TrySetResult(true);
            });
            await stop.Task;
        }
    }
}
