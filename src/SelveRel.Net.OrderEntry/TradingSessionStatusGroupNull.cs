/*
 * Wraps a 4-byte slot that holds either 0, meaning no group, or the buffer offset where a
 * TradingSessionStatusGroup's data lives. HasValue tests the slot, and Value returns a plain group
 * view at the stored offset. Every field accessor resolves the slot through GetDataOffset on each
 * call and then uses the same field distances as the inline group. Check HasValue first, since
 * Value or any field on an empty slot throws.
 */
using SelveRel.Net.Core;
using System;
using System.IO;

namespace SelveRel.Net.OrderEntry
{
    public struct TradingSessionStatusGroupNull
    {
        private MessageData data_;
        private int offset_;

        public TradingSessionStatusGroupNull(MessageData data, int offset)
        {
            data_ = data;
            offset_ = offset;
        }

        /// <summary>
        /// A zero slot means no group has been allocated; any other number counts as present.
        /// </summary>
        public bool HasValue
        {
            get { return data_.GetInt(offset_) != 0; }
        }

        public TradingSessionStatusGroup Value
        {
            get { return new TradingSessionStatusGroup(data_, GetDataOffset()); }
        }

        public string Id
        {
            get { return data_.GetString(GetDataOffset()); }
            set { data_.SetString(GetDataOffset(), value); }
        }

        public int GetIdLength()
        {
            return data_.GetStringLength(GetDataOffset());
        }

        public void SetId(char[] value, int offset, int count)
        {
            data_.SetString(GetDataOffset(), value, offset, count);
        }

        public void GetId(char[] value, int offset)
        {
            data_.GetString(GetDataOffset(), value, offset);
        }

        public void ReadId(Stream stream, int size)
        {
            data_.ReadString(GetDataOffset(), stream, size);
        }

        public void WriteId(Stream stream)
        {
            data_.WriteString(GetDataOffset(), stream);
        }

        /// <summary>
        /// Field positions are relative to the allocated group, not to the slot. For a slot holding
        /// 200, Status is at 208 and StartTime at 212.
        /// </summary>
        public TradingSessionStatus Status
        {
            get { return (TradingSessionStatus)data_.GetUInt(GetDataOffset() + 8); }
            set { data_.SetUInt(GetDataOffset() + 8, (uint)value); }
        }

        public DateTime StartTime
        {
            get { return data_.GetDateTime(GetDataOffset() + 12); }
            set { data_.SetDateTime(GetDataOffset() + 12, value); }
        }

        public DateTime EndTime
        {
            get { return data_.GetDateTime(GetDataOffset() + 20); }
            set { data_.SetDateTime(GetDataOffset() + 20, value); }
        }

        public DateTime OpenTime
        {
            get { return data_.GetDateTime(GetDataOffset() + 28); }
            set { data_.SetDateTime(GetDataOffset() + 28, value); }
        }

        public DateTime CloseTime
        {
            get { return data_.GetDateTime(GetDataOffset() + 36); }
            set { data_.SetDateTime(GetDataOffset() + 36, value); }
        }

        /// <summary>
        /// Below minor version 9 the getter returns 0 and the setter returns before GetDataOffset
        /// runs. On such messages this property therefore does not throw, even when the slot is
        /// empty.
        /// </summary>
        public OffTimeDisabledFeatures DisabledFeatures
        {
            get
            {
                if (data_.ProtocolMinorVersion < 9)
                    return (OffTimeDisabledFeatures)0;
                return (OffTimeDisabledFeatures)data_.GetUInt(GetDataOffset() + 44);
            }
            set
            {
                if (data_.ProtocolMinorVersion < 9)
                    return;
                data_.SetUInt(GetDataOffset() + 44, (uint)value);
            }
        }

        /// <summary>
        /// Reads the slot anew on every call, so the wrapper never caches an offset. A zero slot
        /// raises "Group is not allocated".
        /// </summary>
        private int GetDataOffset()
        {
            int dataOffset = data_.GetInt(offset_);
            if (dataOffset == 0)
                throw new Exception("Group is not allocated");
            return dataOffset;
        }
    }
}
