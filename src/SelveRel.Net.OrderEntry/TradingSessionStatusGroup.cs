/*
 * Views one trading session status group at a given offset in a MessageData buffer. Each property
 * maps to a field at a fixed distance from that offset, and the getters and setters read and write
 * the buffer directly. The layout is an 8-byte string slot, a status, four 8-byte timestamps, and
 * a feature field that exists only from minor version 9. That makes 48 bytes in all, the item size
 * the group arrays use.
 */
using SelveRel.Net.Core;
using System;
using System.IO;

namespace SelveRel.Net.OrderEntry
{
    public struct TradingSessionStatusGroup
    {
        private MessageData data_;
        private int offset_;

        public TradingSessionStatusGroup(MessageData data, int offset)
        {
            data_ = data;
            offset_ = offset;
        }

        public string Id
        {
            get { return data_.GetString(offset_); }
            set { data_.SetString(offset_, value); }
        }

        public int GetIdLength()
        {
            return data_.GetStringLength(offset_);
        }

        public void SetId(char[] value, int offset, int count)
        {
            data_.SetString(offset_, value, offset, count);
        }

        public void GetId(char[] value, int offset)
        {
            data_.GetString(offset_, value, offset);
        }

        public void ReadId(Stream stream, int size)
        {
            data_.ReadString(offset_, stream, size);
        }

        public void WriteId(Stream stream)
        {
            data_.WriteString(offset_, stream);
        }

        /// <summary>
        /// Status follows the 8-byte string slot at offset 0. Each DateTime after it takes 8 bytes,
        /// at 12, 20, 28 and 36.
        /// </summary>
        public TradingSessionStatus Status
        {
            get { return (TradingSessionStatus)data_.GetUInt(offset_ + 8); }
            set { data_.SetUInt(offset_ + 8, (uint)value); }
        }

        public DateTime StartTime
        {
            get { return data_.GetDateTime(offset_ + 12); }
            set { data_.SetDateTime(offset_ + 12, value); }
        }

        public DateTime EndTime
        {
            get { return data_.GetDateTime(offset_ + 20); }
            set { data_.SetDateTime(offset_ + 20, value); }
        }

        public DateTime OpenTime
        {
            get { return data_.GetDateTime(offset_ + 28); }
            set { data_.SetDateTime(offset_ + 28, value); }
        }

        public DateTime CloseTime
        {
            get { return data_.GetDateTime(offset_ + 36); }
            set { data_.SetDateTime(offset_ + 36, value); }
        }

        public OffTimeDisabledFeatures DisabledFeatures
        {
            // Messages below minor version 9 carry no feature field, so reads yield 0 and writes
            // are dropped. From version 9 on, the field is the uint at offset 44.
            get
            {
                if (data_.ProtocolMinorVersion < 9)
                    return (OffTimeDisabledFeatures)0;
                return (OffTimeDisabledFeatures)data_.GetUInt(offset_ + 44);
            }
            set
            {
                if (data_.ProtocolMinorVersion < 9)
                    return;
                data_.SetUInt(offset_ + 44, (uint)value);
            }
        }
    }
}
