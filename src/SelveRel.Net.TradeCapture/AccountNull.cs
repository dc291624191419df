/*
 * AccountNull is a view over a 4-byte slot that holds either zero or the offset of an Account
 * group elsewhere in the same MessageData. HasValue tests the slot. Every field accessor first
 * calls GetDataOffset, which reads the slot again and throws while it is zero, and then uses the
 * same field offsets and protocol-version checks as Account. The group must be created elsewhere,
 * for example by AccountNullArray.New, before any field can be read or written through this
 * struct.
 */
using System;
using System.IO;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    /// <summary>
    /// The fields mirror Account; the only difference is that each one resolves the group's start
    /// through the pointer on every call.
    /// </summary>
    public struct AccountNull
    {
        private MessageData data_;
        /// <summary>
        /// Offset of the pointer slot, not of the group itself.
        /// </summary>
        private int offset_;

        public AccountNull(MessageData data, int offset)
        {
            data_ = data;
            offset_ = offset;
        }

        /// <summary>
        /// A zero pointer means no group has been allocated; any other value is taken as the
        /// group's offset.
        /// </summary>
        public bool HasValue => data_.GetInt(offset_) != 0;

        /// <summary>
        /// Returns a plain Account view at the resolved offset, which saves a pointer read on each
        /// later access; it throws if the group is not allocated.
        /// </summary>
        public Account Value => new Account(data_, GetDataOffset());

        public long Id
        {
            // The pointer is read on each get and set, so a group allocated after this struct was
            // made is still found, and an unallocated one throws instead of reading offset 0.
            get => data_.GetLong(GetDataOffset());
            set => data_.SetLong(GetDataOffset(), value);
        }

        public AccountType Type
        {
            get => (AccountType)data_.GetUInt(GetDataOffset() + 8);
            set => data_.SetUInt(GetDataOffset() + 8, (uint)value);
        }

        public DateTime TransactTime
        {
            get => data_.GetDateTime(GetDataOffset() + 12);
            set => data_.SetDateTime(GetDataOffset() + 12, value);
        }

        public AccountFlags Flags
        {
            get => (AccountFlags)data_.GetUInt(GetDataOffset() + 20);
            set => data_.SetUInt(GetDataOffset() + 20, (uint)value);
        }

        public int Leverage
        {
            get => data_.GetInt(GetDataOffset() + 24);
            set => data_.SetInt(GetDataOffset() + 24, value);
        }

        public double Margin
        {
            get => data_.GetDouble(GetDataOffset() + 28);
            set => data_.SetDouble(GetDataOffset() + 28, value);
        }

        public double MarginLevel
        {
            get => data_.GetDouble(GetDataOffset() + 36);
            set => data_.SetDouble(GetDataOffset() + 36, value);
        }

        public double Equity
        {
            get => data_.GetDouble(GetDataOffset() + 44);
            set => data_.SetDouble(GetDataOffset() + 44, value);
        }

        public double Profit
        {
            get => data_.GetDouble(GetDataOffset() + 52);
            set => data_.SetDouble(GetDataOffset() + 52, value);
        }

        public double Swap
        {
            get => data_.GetDouble(GetDataOffset() + 60);
            set => data_.SetDouble(GetDataOffset() + 60, value);
        }

        public double Commission
        {
            get => data_.GetDouble(GetDataOffset() + 68);
            set => data_.SetDouble(GetDataOffset() + 68, value);
        }

        public double AgentCommission
        {
            get => data_.GetDouble(GetDataOffset() + 76);
            set => data_.SetDouble(GetDataOffset() + 76, value);
        }

        /// <summary>
        /// Resolves this account's offset first, so it throws if the account itself is unallocated,
        /// then allocates the 16-byte balance group linked from +84 inside it.
        /// </summary>
        public AccountBalance NewBalance()
        {
            var valueOffset = data_.NewGroup(GetDataOffset() + 84, 16);
            return new AccountBalance(data_, valueOffset);
        }

        /// <summary>
        /// Two levels of indirection: this pointer resolves the account, and the balance wrapper
        /// then resolves its own pointer at +84.
        /// </summary>
        public AccountBalanceNull Balance => new AccountBalanceNull(data_, GetDataOffset() + 84);

        public double? BalanceCurrencyToUsdConversionRate
        {
            get => data_.GetDoubleNull(GetDataOffset() + 100);
            set => data_.SetDoubleNull(GetDataOffset() + 100, value);
        }

        public double? UsdToBalanceCurrencyConversionRate
        {
            get => data_.GetDoubleNull(GetDataOffset() + 108);
            set => data_.SetDoubleNull(GetDataOffset() + 108, value);
        }

        public double? ProfitCurrencyToUsdConversionRate
        {
            get => data_.GetDoubleNull(GetDataOffset() + 116);
            set => data_.SetDoubleNull(GetDataOffset() + 116, value);
        }

        public double? UsdToProfitCurrencyConversionRate
        {
            get => data_.GetDoubleNull(GetDataOffset() + 124);
            set => data_.SetDoubleNull(GetDataOffset() + 124, value);
        }

        /// <summary>
        /// The array views are built at the resolved offset at the moment of the call; if the
        /// account group is later moved, build them again.
        /// </summary>
        public AccountPositionArray Positions => new AccountPositionArray(data_, GetDataOffset() + 132);

        public AccountAssetArray Assets => new AccountAssetArray(data_, GetDataOffset() + 140);

        public double? BalanceCurrencyToReportConversionRate
        {
            // The version check runs before GetDataOffset. On a message older than minor version 3
            // the getter returns null and the setter does nothing even when no group is allocated,
            // so no exception is raised there.
            get { return data_.ProtocolMinorVersion >= 3 ? data_.GetDoubleNull(GetDataOffset() + 148) : default; }
            set { if (data_.ProtocolMinorVersion >= 3) data_.SetDoubleNull(GetDataOffset() + 148, value); }
        }

        public double? ReportToBalanceCurrencyConversionRate
        {
            get { return data_.ProtocolMinorVersion >= 3 ? data_.GetDoubleNull(GetDataOffset() + 156) : default; }
            set { if (data_.ProtocolMinorVersion >= 3) data_.SetDoubleNull(GetDataOffset() + 156, value); }
        }

        public double? ProfitCurrencyToReportConversionRate
        {
            get { return data_.ProtocolMinorVersion >= 3 ? data_.GetDoubleNull(GetDataOffset() + 164) : default; }
            set { if (data_.ProtocolMinorVersion >= 3) data_.SetDoubleNull(GetDataOffset() + 164, value); }
        }

        public double? ReportToProfitCurrencyConversionRate
        {
            get { return data_.ProtocolMinorVersion >= 3 ? data_.GetDoubleNull(GetDataOffset() + 172) : default; }
            set { if (data_.ProtocolMinorVersion >= 3) data_.SetDoubleNull(GetDataOffset() + 172, value); }
        }

        public string ReportCurrency
        {
            get { return data_.ProtocolMinorVersion >= 4 ? data_.GetStringNull(GetDataOffset() + 180) : default; }
            set { if (data_.ProtocolMinorVersion >= 4) data_.SetStringNull(GetDataOffset() + 180, value); }
        }

        /// <summary>
        /// On a message older than minor version 4 this returns 0 without resolving the pointer;
        /// otherwise it throws if the group is unallocated.
        /// </summary>
        public int? GetReportCurrencyLength()
        {
            return data_.ProtocolMinorVersion < 4 ? 0 : data_.GetStringNullLength(GetDataOffset() + 180);
        }

        public void SetReportCurrency(char[] value, int offset, int count)
        {
            if (data_.ProtocolMinorVersion >= 4)
                data_.SetString(GetDataOffset() + 180, value, offset, count);
        }

        public void GetReportCurrency(char[] value, int offset)
        {
            if (data_.ProtocolMinorVersion >= 4)
                data_.GetString(GetDataOffset() + 180, value, offset);
        }

        public void ReadReportCurrency(Stream stream, int size)
        {
            if (data_.ProtocolMinorVersion >= 4)
                data_.ReadString(GetDataOffset() + 180, stream, size);
        }

        public void WriteReportCurrency(Stream stream)
        {
            if (data_.ProtocolMinorVersion >= 4)
                data_.WriteString(GetDataOffset() + 180, stream);
        }

        public string TokenCommissionCurrency
        {
            get { return data_.ProtocolMinorVersion >= 5 ? data_.GetStringNull(GetDataOffset() + 188) : default; }
            set { if (data_.ProtocolMinorVersion >= 5) data_.SetStringNull(GetDataOffset() + 188, value); }
        }

        public int? GetTokenCommissionCurrencyLength()
        {
            return data_.ProtocolMinorVersion < 5 ? 0 : data_.GetStringNullLength(GetDataOffset() + 188);
        }

        public void SetTokenCommissionCurrency(char[] value, int offset, int count)
        {
            // As in the other gated helpers, the version test comes first, so an unallocated group
            // only throws on messages that have the field.
            if (data_.ProtocolMinorVersion >= 5)
                data_.SetString(GetDataOffset() + 188, value, offset, count);
        }

        public void GetTokenCommissionCurrency(char[] value, int offset)
        {
            if (data_.ProtocolMinorVersion >= 5)
                data_.GetString(GetDataOffset() + 188, value, offset);
        }

        public void ReadTokenCommissionCurrency(Stream stream, int size)
        {
            if (data_.ProtocolMinorVersion >= 5)
                data_.ReadString(GetDataOffset() + 188, stream, size);
        }

        public void WriteTokenCommissionCurrency(Stream stream)
        {
            if (data_.ProtocolMinorVersion >= 5)
                data_.WriteString(GetDataOffset() + 188, stream);
        }

        public double? TokenCommissionCurrencyDiscount
        {
            get { return data_.ProtocolMinorVersion >= 5 ? data_.GetDoubleNull(GetDataOffset() + 196) : default; }
            set { if (data_.ProtocolMinorVersion >= 5) data_.SetDoubleNull(GetDataOffset() + 196, value); }
        }

        public bool TokenCommissionEnabled
        {
            get { return data_.ProtocolMinorVersion >= 5 ? data_.GetBool(GetDataOffset() + 204) : default; }
            set { if (data_.ProtocolMinorVersion >= 5) data_.SetBool(GetDataOffset() + 204, value); }
        }

        /// <summary>
        /// Rebate sits at +205 because the bool before it takes one byte; it is gated on minor
        /// version 14.
        /// </summary>
        public double? Rebate
        {
            get { return data_.ProtocolMinorVersion >= 14 ? data_.GetDoubleNull(GetDataOffset() + 205) : default; }
            set { if (data_.ProtocolMinorVersion >= 14) data_.SetDoubleNull(GetDataOffset() + 205, value); }
        }

        /// <summary>
        /// For messages below minor version 17 the array is made with required version 17, so it
        /// reports no items and cannot be indexed; from 17 on it is fully usable.
        /// </summary>
        public AccountOrderArray Orders => data_.ProtocolMinorVersion >= 17 ? new AccountOrderArray(data_, GetDataOffset() + 213, 0, 0) : new AccountOrderArray(data_, GetDataOffset() + 213, 8, 17);
        /// <summary>
        /// Reads the pointer slot and returns it as the group's start offset.
        /// </summary>
        private int GetDataOffset()
        {
            var valueOffset = data_.GetInt(offset_);
            // Zero is the "not allocated" marker, so an unallocated group fails here rather than
            // reading or writing the message header.
            if (valueOffset == 0)
                throw new Exception("Group is not allocated");
            return valueOffset;
        }
    }
}
