// Stand-in for the ZalraVo algo engine (ZalraVo.Algo.Async), which is not part of this commit: a channel whose items a consumer loop hands to a handler, in batches, on a thread of its own.
using System;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;

namespace ZalraVo.Algo.Async
{
    public static class DefaultChannelFactory
    {
        public static Channel<T> CreateForOneToOne<T>()
        {
            return Channel.CreateUnbounded<T>(new UnboundedChannelOptions { SingleReader = true, SingleWriter = true });
        }
    }

    public sealed class ChannelConsumerWrapper<T> : IDisposable
    {
        private readonly Channel<T> _channel;
        private readonly CancellationTokenSource _stop = new CancellationTokenSource();

        public ChannelConsumerWrapper(Channel<T> channel, string loopName)
        {
            _channel = channel;
            LoopName = loopName;
        }

        public string LoopName { get; }

        /// <summary>
        /// The most items handled in a row before the loop yields.
        /// </summary>
        public int BatchSize { get; set; } = 1;

        public void Start(Action<T> handler)
        {
            Task.Run(async () =>
            {
                try
                {
                    while (await _channel.Reader.WaitToReadAsync(_stop.Token))
                    {
                        for (var i = 0; i < Math.Max(1, BatchSize) && _channel.Reader.TryRead(out var item); i++)
                            handler(item);
                    }
                }
                catch (OperationCanceledException)
                {
                }
            });
        }

        public void Add(T item)
        {
            _channel.Writer.TryWrite(item);
        }

        public void Dispose()
        {
            _channel.Writer.TryComplete();
            _stop.Cancel();
        }
    }
}
