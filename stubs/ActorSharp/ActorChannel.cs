// Stand-in for ActorSharp (the maker's actor library), which is not part of this commit: an asynchronous channel read one item at a time.
using System;
using System.Threading.Channels;
using System.Threading.Tasks;

namespace ActorSharp
{
    public class ActorChannel<T>
    {
        private readonly Channel<T> _channel = Channel.CreateUnbounded<T>(new UnboundedChannelOptions { SingleReader = true });

        public T Current { get; private set; }

        public Task<bool> Write(T item)
        {
            return Task.FromResult(_channel.Writer.TryWrite(item));
        }

        /// <summary>
        /// Ends the channel from either side: the reader reads what was written before, then the
        /// error given here (if any); a writer's next Write returns false.
        /// </summary>
        public Task Close(Exception error)
        {
            _channel.Writer.TryComplete(error);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Moves Current to the next item; false when the channel is closed and read to its end.
        /// </summary>
        public async Task<bool> ReadNext()
        {
            while (await _channel.Reader.WaitToReadAsync().ConfigureAwait(false))
            {
                if (_channel.Reader.TryRead(out var item))
                {
                    Current = item;
                    return true;
                }
            }
            Current = default;
            return false;
        }
    }
}
