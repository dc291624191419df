/*
 * Defines the brief symbol list request and its report as thin typed views over a MessageInfo
 * descriptor and a MessageData buffer. Each struct is built either fresh, with data created from
 * its Info descriptor, or from an existing Info and Data pair that must pass the descriptor check,
 * or the constructor throws. Fields are read and written at fixed offsets in the data. The report
 * exposes its records as a BriefSymbolArray with the 64-byte BriefSymbol layout.
 */
using System;

namespace SelveRel.Net.QuoteFeed
{
    public struct BriefSymbolListRequest
    {
        SelveRel.Net.Core.MessageInfo info_;
        SelveRel.Net.Core.MessageData data_;
        public static implicit operator Request(BriefSymbolListRequest message)
        {
            return new Request(message.Info, message.Data);
        }
        public static implicit operator SelveRel.Net.Core.Message(BriefSymbolListRequest message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }
        /// <summary>
        /// Builds a new message whose buffer comes from the descriptor's CreateData, so fields
        /// start with whatever values CreateData writes.
        /// </summary>
        public BriefSymbolListRequest(int i)
        {
            info_ = SelveRel.Net.QuoteFeed.Info.BriefSymbolListRequest;
            data_ = SelveRel.Net.QuoteFeed.Info.BriefSymbolListRequest.CreateData();
        }
        public BriefSymbolListRequest(SelveRel.Net.Core.MessageInfo info, SelveRel.Net.Core.MessageData data)
        {
            // Rejects any Info for which MessageInfo.Is fails against this descriptor;
            // Is.BriefSymbolListRequest makes the same check and can be called first to avoid the
            // exception.
            if (false == info.Is(SelveRel.Net.QuoteFeed.Info.BriefSymbolListRequest))
                throw new System.Exception("Invalid message type cast operation");
            info_ = info;
            data_ = data;
        }
            public string Id
            {
                get
                {
                    // Id is a string at data offset 8; Type follows at 16 and Filter at 20.
                    return data_.GetString(8);
                }
                set
                {
                    data_.SetString(8, value);
                }
            }
            public int GetIdLength()
            {
                return data_.GetStringLength(8);
            }
            public void SetId(char[] value, int offset, int count)
            {
                data_.SetString(8, value, offset, count);
            }
            public void GetId(char[] value, int offset)
            {
                data_.GetString(8, value, offset);
            }
            public void ReadId(System.IO.Stream stream, int size)
            {
                data_.ReadString(8, stream, size);
            }
            public void WriteId(System.IO.Stream stream)
            {
                data_.WriteString(8, stream);
            }
            public SymbolListRequestType Type
            {
                get
                {
                    // Stored as an unsigned 32-bit value and cast through int, so the enum
                    // round-trips by bit pattern.
                    return (SymbolListRequestType)(int)data_.GetUInt(16);
                }
                set
                {
                    data_.SetUInt(16, (UInt32)(int)value);
                }
            }
            public SelveRel.Net.Core.StringArray Filter
            {
                get
                {
                    // Returns a new StringArray view on every call, built only from data_ and
                    // offset 20.
                    return new SelveRel.Net.Core.StringArray(data_, 20);
                }
            }
        public SelveRel.Net.Core.MessageInfo Info
        {
            get
            {
                return info_;
            }
        }
        public SelveRel.Net.Core.MessageData Data
        {
            get
            {
                return data_;
            }
        }
        public BriefSymbolListRequest Clone()
        {
            // Clone copies the buffer through MessageData.Clone and reuses the same descriptor,
            // whereas the implicit conversions above pass Data on without calling Clone.
            SelveRel.Net.Core.MessageData data = data_.Clone();
            return new BriefSymbolListRequest(info_, data);
        }
        public void Reset()
        {
            // Resets the buffer using the descriptor's MinSize, the minimum size recorded for this
            // message type.
            data_.Reset(info_.MinSize);
        }
        public override string ToString()
        {
            // MessageData.ToString takes the descriptor as an argument, so formatting uses info_.
            return data_.ToString(info_);
        }
    }
    public struct BriefSymbolListReport
    {
        SelveRel.Net.Core.MessageInfo info_;
        SelveRel.Net.Core.MessageData data_;
        public static implicit operator Response(BriefSymbolListReport message)
        {
            return new Response(message.Info, message.Data);
        }
        public static implicit operator SelveRel.Net.Core.Message(BriefSymbolListReport message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }
        public BriefSymbolListReport(int i)
        {
            info_ = SelveRel.Net.QuoteFeed.Info.BriefSymbolListReport;
            data_ = SelveRel.Net.QuoteFeed.Info.BriefSymbolListReport.CreateData();
        }
        public BriefSymbolListReport(SelveRel.Net.Core.MessageInfo info, SelveRel.Net.Core.MessageData data)
        {
            if (false == info.Is(SelveRel.Net.QuoteFeed.Info.BriefSymbolListReport))
                throw new System.Exception("Invalid message type cast operation");
            info_ = info;
            data_ = data;
        }
            public string RequestId
            {
                get
                {
                    // RequestId uses offset 8, the same position Id has in the request, and the
                    // Symbols array follows at 16.
                    return data_.GetString(8);
                }
                set
                {
                    data_.SetString(8, value);
                }
            }
            public int GetRequestIdLength()
            {
                return data_.GetStringLength(8);
            }
            public void SetRequestId(char[] value, int offset, int count)
            {
                data_.SetString(8, value, offset, count);
            }
            public void GetRequestId(char[] value, int offset)
            {
                data_.GetString(8, value, offset);
            }
            public void ReadRequestId(System.IO.Stream stream, int size)
            {
                data_.ReadString(8, stream, size);
            }
            public void WriteRequestId(System.IO.Stream stream)
            {
                data_.WriteString(8, stream);
            }
            public BriefSymbolArray Symbols
            {
                get
                {
                    // Built with the default protocol version 0, so the array's version check
                    // passes whenever the message's minor version is 0 or above; each element is
                    // an inline 64-byte BriefSymbol.
                    return new BriefSymbolArray(data_, 16);
                }
            }
        public SelveRel.Net.Core.MessageInfo Info
        {
            get
            {
                return info_;
            }
        }
        public SelveRel.Net.Core.MessageData Data
        {
            get
            {
                return data_;
            }
        }
        public BriefSymbolListReport Clone()
        {
            SelveRel.Net.Core.MessageData data = data_.Clone();
            return new BriefSymbolListReport(info_, data);
        }
        public void Reset()
        {
            data_.Reset(info_.MinSize);
        }
        public override string ToString()
        {
            return data_.ToString(info_);
        }
    }
}
