/*
 * AccountArray gives indexed access to an inline array of Account groups inside MessageData, each
 * item 221 bytes. A required minor protocol version set at construction gates every member against
 * data_.ProtocolMinorVersion. Below it, Resize does nothing, Length reports 0 and the indexer
 * throws.
 */
using System;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public struct AccountArray
    {
        private MessageData data_;
        private int offset_;

        /// <summary>
        /// Stored with the required minor version; only the minor value is compared in the members
        /// below.
        /// </summary>
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public AccountArray(MessageData data, int offset, int protocolMajorVersion = default, int protocolMinorVersion = default)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            // 221 is the byte size of one Account, so resizing reserves length × 221 bytes of
            // inline items; for example, 3 items take 663 bytes.
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
                data_.ResizeArray(offset_, length, 221);
        }

        public int Length => protocolMinorVersion_ <= data_.ProtocolMinorVersion ? data_.GetArrayLength(offset_) : 0;

        public Account this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new Exception("The array of groups cannot be obtained due to protocol version: Account");
                // Item offsets come from data_, and the Account built here is a live view, so
                // later resizes can move the items it points to.
                var itemOffset = data_.GetArrayItemOffset(offset_, index);
                return new Account(data_, itemOffset);
            }
        }
    }
}
