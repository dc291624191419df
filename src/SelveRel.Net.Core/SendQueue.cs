/*
 * A fixed-capacity ring buffer of outgoing bytes: AppendMsg copies a message in at the write end
 * and wraps to the start when needed, GetPendingSegment returns the contiguous bytes from the read
 * end, and ReleaseBytes moves past what was sent. AppendMsg does not check free space, so callers
 * are expected to call CanAppendMsg first.
 */
using System;

namespace SelveRel.Net.Core
{
    // Single-threaded: expects the 'Dispose' operation to be inside the target thread
    internal class SendQueue
    {
        #region Fields

        private readonly byte[] _buffer;
        private readonly int _capacity;

        private int _size;
        private int _dataBegin;
        private int _dataEnd;

        #endregion

        #region Constructors

        public int BytesPending
        {
            get { return _size; }
        }

        public SendQueue(int capacity)
        {
            _capacity = capacity;
            _buffer = new byte[capacity];
        }

        #endregion

        #region Methods

        public void Dispose() { }

        public void Reset()
        {
            _dataBegin = 0;
            _dataEnd = 0;
            _size = 0;
        }

        public bool CanAppendMsg(MessageData msgData)
        {
            // Requires 64 bytes of headroom beyond the message, so the buffer is never completely
            // full.
            return _size + msgData.Size + 64 <= _capacity;
        }

        public void AppendMsg(MessageData msgData)
        {
            int size = msgData.Size;
            if (!MessageData.IsValidSize(size))
            {
                throw new Exception(string.Format("Invalid message size : {0}", size));
            }

            byte[] localBuff = _buffer;
            // Example: capacity 100, _dataEnd 95, size 10 gives cnt1 5 at the tail and cnt2 5 at
            // the front, leaving _dataEnd at 5.
            if (_dataEnd + size > _capacity)
            {
                int cnt1 = _capacity - _dataEnd;
                int cnt2 = size - cnt1;
                Array.Copy(msgData.Data, 0, localBuff, _dataEnd, cnt1);
                Array.Copy(msgData.Data, cnt1, localBuff, 0, cnt2);
                _dataEnd = cnt2;
            }
            else
            {
                Array.Copy(msgData.Data, 0, localBuff, _dataEnd, size);
                _dataEnd += size;
            }

            _size += size;
        }

        public ArraySegment<byte> GetPendingSegment()
        {
            int cnt = _size;
            int offset = _dataBegin;

            // Only the run up to the end of the buffer is returned; with capacity 100, _dataBegin
            // 90 and _size 30 this gives offset 90, count 10, and after ReleaseBytes(10) the next
            // call gives offset 0, count 20.
            if (offset + cnt > _capacity)
            {
                cnt = _capacity - offset;
            }

            return new ArraySegment<byte>(_buffer, offset, cnt);
        }

        public void ReleaseBytes(int cnt)
        {
            // The modulo wraps the read position; cnt must not exceed BytesPending.
            _dataBegin = (_dataBegin + cnt) % _capacity;
            _size -= cnt;
        }

        #endregion
    }
}
