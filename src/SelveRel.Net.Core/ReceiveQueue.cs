/*
 * Splits a stream of received bytes into messages framed by a 4-byte little-endian length. The
 * caller fills Buffer, calls SetBufferSize with the byte count, then calls TryReadMsg until it
 * returns false; a partial length prefix or partial body carries over to the next fill. Every
 * completed message is the same reused MessageData, so it must be consumed before the next
 * TryReadMsg.
 */
using System;

namespace SelveRel.Net.Core
{
    internal class ReceiveQueue
    {
        private const int MsgSizeLength = 4;

        public byte[] Buffer { get; }
        public bool HasPendingData => _bufferOffset < _bufferSize;

        private readonly byte[] _msgSizeBuffer = new byte[MsgSizeLength];
        private int _bufferOffset;
        private int _bufferSize;
        private int _msgSizeOffset;
        /// <summary>
        /// -1 means no message body is in progress; otherwise this is the next write position in
        /// _pendingMsg.
        /// </summary>
        private int _pendingMsgOffset = -1;
        private MessageData _pendingMsg = new MessageData(4096);

        public ReceiveQueue(int capacity)
        {
            Buffer = new byte[capacity];
        }

        public void Dispose()
        {
            _pendingMsg = null;
        }

        public void Reset()
        {
            _bufferOffset = _bufferSize = 0;
            _msgSizeOffset = 0;
            _pendingMsgOffset = -1;
        }

        public void SetBufferSize(int size)
        {
            _bufferOffset = 0;
            _bufferSize = size;
        }

        public bool TryReadMsg(out MessageData msgData)
        {
            msgData = null;

            var buffer = Buffer;

            // A length is read only when no body is in progress; a prefix split across two fills
            // is completed from _msgSizeBuffer.
            if (_pendingMsgOffset < 0 && _bufferOffset < _bufferSize)
            {
                var msgSizeBuf = _msgSizeBuffer;

                while (_msgSizeOffset < MsgSizeLength && _bufferOffset < _bufferSize)
                {
                    msgSizeBuf[_msgSizeOffset] = buffer[_bufferOffset];
                    _msgSizeOffset++;
                    _bufferOffset++;
                }

                if (_msgSizeOffset == MsgSizeLength)
                {
                    // Little-endian: bytes 0x10 0x00 0x00 0x00 give 16. The length counts the 4
                    // prefix bytes, since the body is copied from offset 4 up to Size, so 16 means
                    // 12 body bytes.
                    var msgSize = msgSizeBuf[0] | (msgSizeBuf[1] << 8) | (msgSizeBuf[2] << 16) | (msgSizeBuf[3] << 24);

                    if (!MessageData.IsValidSize(msgSize))
                    {
                        throw new Exception($"Invalid message size: {msgSize}");
                    }

                    _pendingMsg.Resize(msgSize);
                    _pendingMsgOffset = MsgSizeLength;
                    _msgSizeOffset = 0;
                }
            }

            if (_bufferOffset < _bufferSize)
            {
                var msgBuf = _pendingMsg;
                var msgOffset = _pendingMsgOffset;
                var msgAvail = _pendingMsg.Size - msgOffset;
                // Copies as much of the body as this fill holds; if the fill runs out first, the
                // offset is kept and false is returned.
                var readSize = Math.Min(msgAvail, _bufferSize - _bufferOffset);

                Array.Copy(buffer, _bufferOffset, msgBuf.Data, msgOffset, readSize);

                _bufferOffset += readSize;
                _pendingMsgOffset += readSize;

                if (readSize == msgAvail)
                {
                    msgData = msgBuf;
                    _pendingMsgOffset = -1;
                    return true;
                }
            }

            return false;
        }
    }
}
