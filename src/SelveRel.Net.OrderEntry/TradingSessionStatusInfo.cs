/*
 * Views one trading session status record inline in a MessageData buffer: a status, four
 * timestamps, a platform timezone offset, a nested array of per-session groups and, from minor
 * version 9, a feature field. Properties read and write at fixed distances from the record's
 * offset. Groups returns an array view whose header lies inside this record, so resizing it works
 * on the same buffer.
 */
using SelveRel.Net.Core;
using System;

namespace SelveRel.Net.OrderEntry
{
    public struct TradingSessionStatusInfo
    {
        private MessageData data_;
        private int offset_;

        public TradingSessionStatusInfo(MessageData data, int offset)
        {
            data_ = data;
            offset_ = offset;
        }

        public TradingSessionStatus Status
        {
            get { return (TradingSessionStatus)data_.GetUInt(offset_); }
            set { data_.SetUInt(offset_, (uint)value); }
        }

        public DateTime StartTime
        {
            get { return data_.GetDateTime(offset_ + 4); }
            set { data_.SetDateTime(offset_ + 4, value); }
        }

        public DateTime EndTime
        {
            get { return data_.GetDateTime(offset_ + 12); }
            set { data_.SetDateTime(offset_ + 12, value); }
        }

        public DateTime OpenTime
        {
            get { return data_.GetDateTime(offset_ + 20); }
            set { data_.SetDateTime(offset_ + 20, value); }
        }

        public DateTime CloseTime
        {
            get { return data_.GetDateTime(offset_ + 28); }
            set { data_.SetDateTime(offset_ + 28, value); }
        }

        public int PlatformTimezoneOffset
        {
            get { return data_.GetInt(offset_ + 36); }
            set { data_.SetInt(offset_ + 36, value); }
        }

        /// <summary>
        /// The array header fills the 8 bytes from 40 to 47. The view is built without version
        /// arguments, so its minor version gate is 0.
        /// </summary>
        public TradingSessionStatusGroupArray Groups
        {
            get { return new TradingSessionStatusGroupArray(data_, offset_ + 40); }
        }

        public OffTimeDisabledFeatures DisabledFeatures
        {
            // Messages below minor version 9 have no feature field. Otherwise it is the uint at
            // 48, which makes the record 52 bytes, the item size TradingSessionStatusInfoArray
            // uses.
            get
            {
                if (data_.ProtocolMinorVersion < 9)
                    return (OffTimeDisabledFeatures)0;                return (OffTimeDisabledFeatures)data_.GetUInt(offset_ + 48);
            }
            set
            {
                if (data_.ProtocolMinorVersion < 9)
                    return;                data_.SetUInt(offset_ + 48, (uint)value);
            }
        }
    }
}
