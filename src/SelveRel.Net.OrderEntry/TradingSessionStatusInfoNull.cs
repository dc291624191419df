/*
 * Wraps a 4-byte slot holding either 0, for no record, or the offset of a separately allocated
 * TradingSessionStatusInfo. HasValue checks the slot. Value and every field accessor resolve the
 * stored offset through GetDataOffset on each call, then use the inline record's field distances.
 * Reading or writing a field, or asking for Value, while the slot is 0 throws, so check HasValue
 * first.
 */
using SelveRel.Net.Core;
using System;

namespace SelveRel.Net.OrderEntry
{
    public struct TradingSessionStatusInfoNull
    {
        private MessageData data_;
        private int offset_;

        public TradingSessionStatusInfoNull(MessageData data, int offset)
        {
            data_ = data;
            offset_ = offset;
        }

        public bool HasValue
        {
            get { return data_.GetInt(offset_) != 0; }
        }

        public TradingSessionStatusInfo Value
        {
            get { return new TradingSessionStatusInfo(data_, GetDataOffset()); }
        }

        public TradingSessionStatus Status
        {
            get { return (TradingSessionStatus)data_.GetUInt(GetDataOffset()); }
            set { data_.SetUInt(GetDataOffset(), (uint)value); }
        }

        public DateTime StartTime
        {
            get { return data_.GetDateTime(GetDataOffset() + 4); }
            set { data_.SetDateTime(GetDataOffset() + 4, value); }
        }

        public DateTime EndTime
        {
            get { return data_.GetDateTime(GetDataOffset() + 12); }
            set { data_.SetDateTime(GetDataOffset() + 12, value); }
        }

        public DateTime OpenTime
        {
            get { return data_.GetDateTime(GetDataOffset() + 20); }
            set { data_.SetDateTime(GetDataOffset() + 20, value); }
        }

        public DateTime CloseTime
        {
            get { return data_.GetDateTime(GetDataOffset() + 28); }
            set { data_.SetDateTime(GetDataOffset() + 28, value); }
        }

        public int PlatformTimezoneOffset
        {
            get { return data_.GetInt(GetDataOffset() + 36); }
            set { data_.SetInt(GetDataOffset() + 36, value); }
        }

        /// <summary>
        /// The nested groups array sits inside the allocated record, 40 bytes past its start. A
        /// record stored at 300 has its groups header at 340.
        /// </summary>
        public TradingSessionStatusGroupArray Groups
        {
            get { return new TradingSessionStatusGroupArray(data_, GetDataOffset() + 40); }
        }

        public OffTimeDisabledFeatures DisabledFeatures
        {
            // Below minor version 9 the getter yields 0 and the setter does nothing, without
            // consulting the slot, so an empty slot does not throw here.
            get
            {
                if (data_.ProtocolMinorVersion < 9)
                    return (OffTimeDisabledFeatures)0;                return (OffTimeDisabledFeatures)data_.GetUInt(GetDataOffset() + 48);
            }
            set
            {
                if (data_.ProtocolMinorVersion < 9)
                    return;                data_.SetUInt(GetDataOffset() + 48, (uint)value);
            }
        }

        /// <summary>
        /// Throws "Group is not allocated" while the slot still holds 0; otherwise returns the
        /// stored offset unchanged.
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
