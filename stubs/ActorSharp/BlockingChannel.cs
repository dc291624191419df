// Stand-in for ActorSharp (the maker's actor library), which is not part of this commit: a bounded channel a producer thread writes into and a consumer drains.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace ActorSharp
{
    public class BlockingChannel<T>
    {
        private readonly BlockingCollection<T> _queue;
        private volatile bool _readerClosed;
        private Exception _error;

        public BlockingChannel(int capacity = 1000)
        {
            _queue = new BlockingCollection<T>(capacity);
        }

        /// <summary>
        /// Waits while the channel is full; false once the reader has stopped reading.
        /// </summary>
        public bool Write(T item)
        {
            if (_readerClosed)
                return false;
            try
            {
                _queue.Add(item);
                return !_readerClosed;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        /// <summary>
        /// Ends the writing; an error given here is thrown to the reader after the items written
        /// before it.
        /// </summary>
        public void Close(Exception error = null)
        {
            _error = error;
            _queue.CompleteAdding();
        }

        /// <summary>
        /// The items in the order written, until the writer closes the channel.
        /// </summary>
        public IEnumerable<T> ReadAll()
        {
            foreach (var item in _queue.GetConsumingEnumerable())
                yield return item;
            if (_error != null)
                ExceptionDispatchInfo.Capture(_error).Throw();
        }

        /// <summary>
        /// The reader stops: the writer's next Write returns false.
        /// </summary>
        public void CloseReader()
        {
            _readerClosed = true;
            while (_queue.TryTake(out _)) { }
        }
    }
}
