/*
 * Account reads and writes a fixed-layout account group inside a shared MessageData buffer,
 * starting at a byte offset given at construction. Each property turns into a typed Get or Set
 * call on data_ at offset_ plus a constant, so the struct holds no values of its own and every
 * change lands straight in the message bytes. Fields added in later protocol minor versions check
 * data_.ProtocolMinorVersion on each access. On an older message their getters return the type's
 * default and their setters and stream helpers do nothing. Nested groups and arrays come back as
 * further views over the same buffer.
 */
using System;
using System.IO;
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    /// <summary>
    /// The layout ends at byte 221: the Orders array slot starts at 213 and takes 8 bytes, like the
    /// Positions (132) and Assets (140) slots. AccountArray and AccountNullArray use 221 as the
    /// item size.
    /// </summary>
    public struct Account
    {
        private MessageData data_;
        /// <summary>
        /// Byte position of this group's first field in data_. Copies of the struct share data_, so
        /// writes through one copy are seen through all.
        /// </summary>
        private int offset_;

        public Account(MessageData data, int offset)
        {
            data_ = data;
            offset_ = offset;
        }

        public long Id
        {
            get => data_.GetLong(offset_);
            set => data_.SetLong(offset_, value);
        }

        public AccountType Type
        {
            // The enum is stored as a 4-byte uint at +8, which puts TransactTime at +12.
            get => (AccountType)data_.GetUInt(offset_ + 8);
            set => data_.SetUInt(offset_ + 8, (uint)value);
        }

        public DateTime TransactTime
        {
            // The DateTime takes 8 bytes (12 to 20), so Flags begins at +20.
            get => data_.GetDateTime(offset_ + 12);
            set => data_.SetDateTime(offset_ + 12, value);
        }

        public AccountFlags Flags
        {
            get => (AccountFlags)data_.GetUInt(offset_ + 20);
            set => data_.SetUInt(offset_ + 20, (uint)value);
        }

        public int Leverage
        {
            get => data_.GetInt(offset_ + 24);
            set => data_.SetInt(offset_ + 24, value);
        }

        public double Margin
        {
            // The doubles from Margin to AgentCommission are 8 bytes each, running from +28 up to
            // +84, where the Balance slot begins.
            get => data_.GetDouble(offset_ + 28);
            set => data_.SetDouble(offset_ + 28, value);
        }

        public double MarginLevel
        {
            get => data_.GetDouble(offset_ + 36);
            set => data_.SetDouble(offset_ + 36, value);
        }

        public double Equity
        {
            get => data_.GetDouble(offset_ + 44);
            set => data_.SetDouble(offset_ + 44, value);
        }

        public double Profit
        {
            get => data_.GetDouble(offset_ + 52);
            set => data_.SetDouble(offset_ + 52, value);
        }

        public double Swap
        {
            get => data_.GetDouble(offset_ + 60);
            set => data_.SetDouble(offset_ + 60, value);
        }

        public double Commission
        {
            get => data_.GetDouble(offset_ + 68);
            set => data_.SetDouble(offset_ + 68, value);
        }

        public double AgentCommission
        {
            get => data_.GetDouble(offset_ + 76);
            set => data_.SetDouble(offset_ + 76, value);
        }

        /// <summary>
        /// Asks data_ to allocate a new 16-byte AccountBalance group linked from the slot at +84,
        /// and returns a view at the offset it gives back. The 16 is the group size, as 221 is for
        /// Account in AccountNullArray.New.
        /// </summary>
        public AccountBalance NewBalance()
        {
            var valueOffset = data_.NewGroup(offset_ + 84, 16);
            return new AccountBalance(data_, valueOffset);
        }

        /// <summary>
        /// Balance is optional, so this returns the nullable wrapper over the slot at +84; check
        /// HasValue or call NewBalance before reading its fields.
        /// </summary>
        public AccountBalanceNull Balance => new AccountBalanceNull(data_, offset_ + 84);

        /// <summary>
        /// The four nullable rates occupy 8 bytes each, from +100 to +132.
        /// </summary>
        public double? BalanceCurrencyToUsdConversionRate
        {
            get => data_.GetDoubleNull(offset_ + 100);
            set => data_.SetDoubleNull(offset_ + 100, value);
        }

        public double? UsdToBalanceCurrencyConversionRate
        {
            get => data_.GetDoubleNull(offset_ + 108);
            set => data_.SetDoubleNull(offset_ + 108, value);
        }

        public double? ProfitCurrencyToUsdConversionRate
        {
            get => data_.GetDoubleNull(offset_ + 116);
            set => data_.SetDoubleNull(offset_ + 116, value);
        }

        public double? UsdToProfitCurrencyConversionRate
        {
            get => data_.GetDoubleNull(offset_ + 124);
            set => data_.SetDoubleNull(offset_ + 124, value);
        }

        /// <summary>
        /// Positions and Assets come back as array views over 8-byte slots at +132 and +140; sizing
        /// and item access go through those views.
        /// </summary>
        public AccountPositionArray Positions => new AccountPositionArray(data_, offset_ + 132);

        public AccountAssetArray Assets => new AccountAssetArray(data_, offset_ + 140);

        /// <summary>
        /// These four rates exist from minor version 3. On an older message the getter returns null
        /// and the setter drops the value, so callers cannot tell "absent" from "not supported".
        /// </summary>
        public double? BalanceCurrencyToReportConversionRate
        {
            get { return data_.ProtocolMinorVersion >= 3 ? data_.GetDoubleNull(offset_ + 148) : default; }
            set { if (data_.ProtocolMinorVersion >= 3) data_.SetDoubleNull(offset_ + 148, value); }
        }

        public double? ReportToBalanceCurrencyConversionRate
        {
            get { return data_.ProtocolMinorVersion >= 3 ? data_.GetDoubleNull(offset_ + 156) : default; }
            set { if (data_.ProtocolMinorVersion >= 3) data_.SetDoubleNull(offset_ + 156, value); }
        }

        public double? ProfitCurrencyToReportConversionRate
        {
            get { return data_.ProtocolMinorVersion >= 3 ? data_.GetDoubleNull(offset_ + 164) : default; }
            set { if (data_.ProtocolMinorVersion >= 3) data_.SetDoubleNull(offset_ + 164, value); }
        }

        public double? ReportToProfitCurrencyConversionRate
        {
            get { return data_.ProtocolMinorVersion >= 3 ? data_.GetDoubleNull(offset_ + 172) : default; }
            set { if (data_.ProtocolMinorVersion >= 3) data_.SetDoubleNull(offset_ + 172, value); }
        }

        public string ReportCurrency
        {
            // ReportCurrency (minor version 4 and later) is a nullable string stored in an 8-byte
            // slot at +180, before TokenCommissionCurrency at +188.
            get { return data_.ProtocolMinorVersion >= 4 ? data_.GetStringNull(offset_ + 180) : default; }
            set { if (data_.ProtocolMinorVersion >= 4) data_.SetStringNull(offset_ + 180, value); }
        }

        public int? GetReportCurrencyLength()
        {
            // On a message older than minor version 4 this returns 0, not null, while a newer
            // message may return null from GetStringNullLength.
            return data_.ProtocolMinorVersion < 4 ? 0 : data_.GetStringNullLength(offset_ + 180);
        }

        /// <summary>
        /// Writes count characters of value starting at value[offset]; nothing is written before
        /// minor version 4.
        /// </summary>
        public void SetReportCurrency(char[] value, int offset, int count)
        {
            if (data_.ProtocolMinorVersion >= 4)
                data_.SetString(offset_ + 180, value, offset, count);
        }

        public void GetReportCurrency(char[] value, int offset)
        {
            if (data_.ProtocolMinorVersion >= 4)
                data_.GetString(offset_ + 180, value, offset);
        }

        /// <summary>
        /// Fills the string from size bytes of the stream; the stream is not touched on older
        /// versions.
        /// </summary>
        public void ReadReportCurrency(Stream stream, int size)
        {
            if (data_.ProtocolMinorVersion >= 4)
                data_.ReadString(offset_ + 180, stream, size);
        }

        public void WriteReportCurrency(Stream stream)
        {
            if (data_.ProtocolMinorVersion >= 4)
                data_.WriteString(offset_ + 180, stream);
        }

        public string TokenCommissionCurrency
        {
            // The token commission fields (from minor version 5) use +188 to +205: the string
            // slot, an 8-byte discount at +196 and the flag at +204.
            get { return data_.ProtocolMinorVersion >= 5 ? data_.GetStringNull(offset_ + 188) : default; }
            set { if (data_.ProtocolMinorVersion >= 5) data_.SetStringNull(offset_ + 188, value); }
        }

        public int? GetTokenCommissionCurrencyLength()
        {
            return data_.ProtocolMinorVersion < 5 ? 0 : data_.GetStringNullLength(offset_ + 188);
        }

        public void SetTokenCommissionCurrency(char[] value, int offset, int count)
        {
            if (data_.ProtocolMinorVersion >= 5)
                data_.SetString(offset_ + 188, value, offset, count);
        }

        public void GetTokenCommissionCurrency(char[] value, int offset)
        {
            if (data_.ProtocolMinorVersion >= 5)
                data_.GetString(offset_ + 188, value, offset);
        }

        public void ReadTokenCommissionCurrency(Stream stream, int size)
        {
            if (data_.ProtocolMinorVersion >= 5)
                data_.ReadString(offset_ + 188, stream, size);
        }

        public void WriteTokenCommissionCurrency(Stream stream)
        {
            if (data_.ProtocolMinorVersion >= 5)
                data_.WriteString(offset_ + 188, stream);
        }

        public double? TokenCommissionCurrencyDiscount
        {
            get { return data_.ProtocolMinorVersion >= 5 ? data_.GetDoubleNull(offset_ + 196) : default; }
            set { if (data_.ProtocolMinorVersion >= 5) data_.SetDoubleNull(offset_ + 196, value); }
        }

        public bool TokenCommissionEnabled
        {
            // The bool takes a single byte, which is why Rebate starts at +205 rather than at an
            // 8-byte boundary.
            get { return data_.ProtocolMinorVersion >= 5 ? data_.GetBool(offset_ + 204) : default; }
            set { if (data_.ProtocolMinorVersion >= 5) data_.SetBool(offset_ + 204, value); }
        }

        public double? Rebate
        {
            // Rebate needs minor version 14; older messages read null and ignore writes.
            get { return data_.ProtocolMinorVersion >= 14 ? data_.GetDoubleNull(offset_ + 205) : default; }
            set { if (data_.ProtocolMinorVersion >= 14) data_.SetDoubleNull(offset_ + 205, value); }
        }

        /// <summary>
        /// From minor version 17 the array is built with required version 0, so it is always
        /// usable. Otherwise it is built with required minor version 17, which is above the
        /// message's version, so Length is 0, Resize does nothing and the indexer throws.
        /// </summary>
        public AccountOrderArray Orders => data_.ProtocolMinorVersion >= 17 ? new AccountOrderArray(data_, offset_ + 213, 0, 0) : new AccountOrderArray(data_, offset_ + 213, 8, 17);
    }
}
