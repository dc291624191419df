/*
 * Exposes a block of AccountInfo groups stored inline in a MessageData buffer at a fixed offset.
 * Length and Resize go through the buffer's array header at that offset, and the indexer returns
 * an AccountInfo view at the item's offset, so edits through it write into the message.
 */
using SelveRel.Net.Core;
using System;

namespace SelveRel.Net.OrderEntry
{
    public struct AccountInfoArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public AccountInfoArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        /// <summary>
        /// If the message's minor version is older than the one this array was built with, the
        /// array counts as absent and the resize is dropped. 269 is the per-item size, the same
        /// value AccountInfoNullArray.New passes to NewGroup.
        /// </summary>
        public void Resize(int length)
        {
            if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                return;

            data_.ResizeArray(offset_, length, 269);
        }

        public int Length
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    return 0;

                return data_.GetArrayLength(offset_);
            }
        }

        public AccountInfo this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new Exception("The array of groups cannot be obtained due to protocol version: AccountInfo");

                int dataOffset = data_.GetArrayItemOffset(offset_, index);
                return new AccountInfo(data_, dataOffset);
            }
        }
    }
}
