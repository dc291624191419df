/*
 * Adapts an ActorSharp channel of one item type into an IAsyncReader of another type. Reading and
 * closing pass straight through to the channel, and Current runs the channel's current item
 * through the supplied converter each time it is read. A null channel item yields the default
 * output without calling the converter.
 */
using System.Threading.Tasks;
using ActorSharp;
using ZalraVo.Terminal.Common.Interfaces.FeedStorage;

namespace ZalraVo.Terminal.FeedStorage.Models.Adapters
{
    public delegate TOut ConverterDelegate<TIn, TOut>(TIn obj);

    internal class ActorChannelReader<TIn, TOut> : IAsyncReader<TOut>
    {
        private readonly ActorChannel<TIn> _channel;
        private readonly ConverterDelegate<TIn, TOut> _converter;

        public ActorChannelReader(ActorChannel<TIn> channel, ConverterDelegate<TIn, TOut> converter)
        {
            _channel = channel;
            _converter = converter;
        }

        public TOut Current
        {
            get
            {
                var obj = _channel.Current;

                if (obj == null)
                    return default;

                // The result is not cached, so every read of Current builds a fresh converted
                // object.
                return _converter(obj);
            }
        }

        public async Task<bool> ReadNextAsync()
        {
            return await _channel.ReadNext();
        }

        public async Task CloseAsync()
        {
            await _channel.Close(null);
        }
    }
}
