/*
 * Provides typed views over the binary MessageData buffers of the trade capture messages. Each
 * message struct pairs a MessageInfo layout with a MessageData buffer, and its properties read or
 * write fixed offsets in that buffer instead of keeping their own fields. A message is built in
 * one of two ways: fresh from the matching Info entry through CreateData, or by wrapping an
 * existing info/data pair after an Is check. Each message converts implicitly to the Core Message
 * type and to Request or Response. Fields tied to protocol minor version 23 are gated on
 * data_.ProtocolMinorVersion, and the three array structs apply the same kind of gate using the
 * minor version they were constructed with.
 */
using System;
using System.IO;

using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    /// <summary>
    /// Holds no elements of its own. Every member goes back to data_ at offset_, so reads always
    /// reflect the buffer's current contents.
    /// </summary>
    public struct ConversionNullArray
    {
        MessageData data_;
        /// <summary>
        /// Position of the array in data_. Element offsets are worked out from it by
        /// GetArrayItemOffset on every access, not cached.
        /// </summary>
        int offset_;
        int protocolMajorVersion_;
        /// <summary>
        /// Lowest protocol minor version at which this array exists, compared with
        /// data_.ProtocolMinorVersion by Resize, Length and the indexer. With the default 0 the
        /// gate passes whenever the buffer's minor version is zero or above.
        /// </summary>
        int protocolMinorVersion_;

        public ConversionNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        /// <summary>
        /// Passes 4 as the third argument to ResizeArray, the same value the two enum arrays below
        /// pass. On a buffer older than protocolMinorVersion_ the call is silently skipped, so
        /// Length still reads 0 afterwards.
        /// </summary>
        public void Resize(int length)
        {
            // The comparison is <=, so a buffer at exactly the array's minor version counts as new
            // enough.
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
                data_.ResizeArray(offset_, length, 4);
        }

        /// <summary>
        /// Returns 0 rather than throwing on a buffer that predates the array. A loop from 0 to
        /// Length-1 then runs zero times, whereas the indexer would throw.
        /// </summary>
        public int Length
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    return 0;

                return data_.GetArrayLength(offset_);
            }
        }

        /// <summary>
        /// Creates a fresh Conversion group for slot index. It locates the slot, passes that slot
        /// offset and 12 to NewGroup, and hands the returned offset to Conversion. Unlike the other
        /// members here, it performs no version check.
        /// </summary>
        public Conversion New(int index)
        {
            int arrayItemOffset = data_.GetArrayItemOffset(offset_, index);
            int groupOffset = data_.NewGroup(arrayItemOffset, 12);
            return new Conversion(data_, groupOffset);
        }

        /// <summary>
        /// Yields a ConversionNull built on the slot offset itself, not on a group offset as New
        /// does. On a buffer older than the array's minor version it throws instead of returning an
        /// empty value.
        /// </summary>
        public ConversionNull this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new Exception("The array of groups cannot be obtained due to protocol version: Conversion");

                int arrayItemOffset = data_.GetArrayItemOffset(offset_, index);
                return new ConversionNull(data_, arrayItemOffset);
            }
        }
    }

    /// <summary>
    /// Array of TradeHistoryDirection values stored as unsigned integers. It uses the same version
    /// gate as ConversionNullArray: on an older buffer reads throw and writes are silently dropped.
    /// </summary>
    public struct TradeHistoryDirectionArray
    {
        MessageData data_;
        int offset_;
        int protocolMajorVersion_;
        int protocolMinorVersion_;

        public TradeHistoryDirectionArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
                data_.ResizeArray(offset_, length, 4);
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

        /// <summary>
        /// Values pass through int in both directions. A number that matches no declared
        /// TradeHistoryDirection member is therefore stored and read back unchanged rather than
        /// rejected.
        /// </summary>
        public TradeHistoryDirection this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new Exception("The array of enums cannot be obtained due to protocol version: TradeHistoryDirection");

                int arrayItemOffset = data_.GetArrayItemOffset(offset_, index);
                return (TradeHistoryDirection)(int)data_.GetUInt(arrayItemOffset);
            }
            // On an old buffer the setter returns without error. The only visible sign that the
            // value was dropped is Length reading 0.
            set
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    return;

                int arrayItemOffset = data_.GetArrayItemOffset(offset_, index);
                data_.SetUInt(arrayItemOffset, (uint)value);
            }
        }
    }

    /// <summary>
    /// Plays the same role as TradeHistoryDirectionArray, but each element may be absent; elements
    /// are read and written with the UIntNull accessors.
    /// </summary>
    public struct TradeHistoryDirectionNullArray
    {
        MessageData data_;
        int offset_;
        int protocolMajorVersion_;
        int protocolMinorVersion_;

        public TradeHistoryDirectionNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        /// <summary>
        /// Gives ResizeArray the same argument 4 as the non-null enum array, even though elements
        /// here can be absent.
        /// </summary>
        public void Resize(int length)
        {
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
                data_.ResizeArray(offset_, length, 4);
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

        public TradeHistoryDirection? this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new Exception("The array of enums cannot be obtained due to protocol version: TradeHistoryDirection");

                int arrayItemOffset = data_.GetArrayItemOffset(offset_, index);
                uint? retValue = data_.GetUIntNull(arrayItemOffset);
                // A present uint is cast through int to the enum, and an absent one becomes a null
                // TradeHistoryDirection?.
                return retValue.HasValue ? (TradeHistoryDirection)(int)retValue : default(TradeHistoryDirection?);
            }
            set
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    return;

                int arrayItemOffset = data_.GetArrayItemOffset(offset_, index);
                // A null value reaches SetUIntNull as null rather than as a number, which keeps
                // the absent case distinct from any enum value.
                if (value != null)
                    data_.SetUIntNull(arrayItemOffset, (uint)value);
                else
                    data_.SetUIntNull(arrayItemOffset, null);
            }
        }
    }

    /// <summary>
    /// Its fields sit at increasing offsets 8, 16, 20, 28, 36, 37, 45 and 49. The gaps between them
    /// (8, 4, 8, 8, 1, 8, 4) bound how much each field may occupy, so widening or moving one field
    /// means shifting every later offset.
    /// </summary>
    public struct TradeDownloadRequest
    {
        /// <summary>
        /// Layout descriptor. Reset, ToString and both implicit conversions read it, and the
        /// wrapping constructor tests it with Is.
        /// </summary>
        MessageInfo info_;
        /// <summary>
        /// Buffer behind every property. Clone wraps the result of data_.Clone() instead of this
        /// field.
        /// </summary>
        MessageData data_;

        /// <summary>
        /// Both conversions hand over this struct's own Info and Data rather than a clone.
        /// </summary>
        public static implicit operator Request(TradeDownloadRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        public static implicit operator Message(TradeDownloadRequest message)
        {
            return new Message(message.Info, message.Data);
        }

        /// <summary>
        /// The int argument is never read. This overload takes its layout from
        /// Info.TradeDownloadRequest and a new buffer from CreateData, whereas
        /// default(TradeDownloadRequest) leaves both fields at their default values.
        /// </summary>
        public TradeDownloadRequest(int i)
        {
            info_ = SelveRel.Net.TradeCapture.Info.TradeDownloadRequest;
            data_ = SelveRel.Net.TradeCapture.Info.TradeDownloadRequest.CreateData();
        }

        /// <summary>
        /// If Is rejects the info, a plain Exception is thrown before either field is assigned.
        /// </summary>
        public TradeDownloadRequest(MessageInfo info, MessageData data)
        {
            if (!info.Is(SelveRel.Net.TradeCapture.Info.TradeDownloadRequest))
                throw new Exception("Invalid message type cast operation");

            info_ = info;
            data_ = data;
        }

        public string Id
        {
            get
            {
                // The Id property, GetIdLength, SetId, GetId, ReadId and WriteId all address
                // offset 8, so they read and write one shared value.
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

        /// <summary>
        /// The stream and size go straight to ReadString; nothing here checks size against the
        /// stream.
        /// </summary>
        public void ReadId(System.IO.Stream stream, int size)
        {
            data_.ReadString(8, stream, size);
        }

        public void WriteId(System.IO.Stream stream)
        {
            data_.WriteString(8, stream);
        }

        public TradeHistoryDirection Direction
        {
            get
            {
                // Stored as a uint at 16 and cast through int on the way out, so any stored number
                // comes back as a TradeHistoryDirection even if it matches no declared member.
                return (TradeHistoryDirection)(int)data_.GetUInt(16);
            }
            set
            {
                data_.SetUInt(16, (uint)value);
            }
        }

        /// <summary>
        /// From at 20 and To at 28 are nullable dates. A null bound is handed to SetDateTimeNull as
        /// it is.
        /// </summary>
        public DateTime? From
        {
            get
            {
                return data_.GetDateTimeNull(20);
            }
            set
            {
                data_.SetDateTimeNull(20, value);
            }
        }

        public DateTime? To
        {
            get
            {
                return data_.GetDateTimeNull(28);
            }
            set
            {
                data_.SetDateTimeNull(28, value);
            }
        }

        public bool SkipCancel
        {
            get
            {
                return data_.GetBool(36);
            }
            set
            {
                data_.SetBool(36, value);
            }
        }

        /// <summary>
        /// The wrapper is returned on every buffer, so the getter never yields null. Below minor 23
        /// it is built with 8 and 23 as its version arguments, telling it the array needs minor 23;
        /// on newer buffers it gets 0 and 0.
        /// </summary>
        public StringNullArray Symbols
        {
            get
            {
                // The getters test < 23 and the setters test >= 23, so a buffer at exactly minor
                // 23 exposes the field.
                if (data_.ProtocolMinorVersion < 23)
                    return new StringNullArray(data_, 37, 8, 23);

                return new StringNullArray(data_, 37, 0, 0);
            }
        }

        /// <summary>
        /// Nullable int at 45 on buffers at minor 23 or above. Below that the setter discards the
        /// value and the getter returns null: setting 100 on a minor-22 buffer and reading it back
        /// gives null.
        /// </summary>
        public int? PageSize
        {
            get
            {
                if (data_.ProtocolMinorVersion < 23)
                    return null;

                return data_.GetIntNull(45);
            }
            set
            {
                if (data_.ProtocolMinorVersion >= 23)
                    data_.SetIntNull(45, value);
            }
        }

        /// <summary>
        /// Nullable string at 49 under the same minor-23 gate. It reads null and drops writes on
        /// older buffers.
        /// </summary>
        public string LastTradeId
        {
            get
            {
                if (data_.ProtocolMinorVersion < 23)
                    return null;

                return data_.GetStringNull(49);
            }
            set
            {
                if (data_.ProtocolMinorVersion >= 23)
                    data_.SetStringNull(49, value);
            }
        }

        /// <summary>
        /// Below minor 23 this reports 0, not null, although the LastTradeId getter reports null
        /// there. From minor 23 the result comes from GetStringNullLength.
        /// </summary>
        public int? GetLastTradeIdLength()
        {
            if (data_.ProtocolMinorVersion < 23)
                return 0;

            return data_.GetStringNullLength(49);
        }

        /// <summary>
        /// This setter and the copy-out and stream variants below share the minor-23 gate and do
        /// nothing on older buffers, with no signal to the caller. In that case GetLastTradeId
        /// leaves the caller's array untouched.
        /// </summary>
        public void SetLastTradeId(char[] value, int offset, int count)
        {
            if (data_.ProtocolMinorVersion >= 23)
                data_.SetString(49, value, offset, count);
        }

        public void GetLastTradeId(char[] value, int offset)
        {
            if (data_.ProtocolMinorVersion >= 23)
                data_.GetString(49, value, offset);
        }

        public void ReadLastTradeId(System.IO.Stream stream, int size)
        {
            if (data_.ProtocolMinorVersion >= 23)
                data_.ReadString(49, stream, size);
        }

        public void WriteLastTradeId(System.IO.Stream stream)
        {
            if (data_.ProtocolMinorVersion >= 23)
                data_.WriteString(49, stream);
        }

        public MessageInfo Info
        {
            get
            {
                return info_;
            }
        }

        public MessageData Data
        {
            get
            {
                return data_;
            }
        }

        /// <summary>
        /// Duplicates the buffer through data_.Clone() and rewraps it through the checking
        /// constructor with the same info_. Writes to the returned struct then go to the cloned
        /// data.
        /// </summary>
        public TradeDownloadRequest Clone()
        {
            MessageData data = data_.Clone();
            return new TradeDownloadRequest(info_, data);
        }

        /// <summary>
        /// Reset receives the layout's own MinSize rather than a fixed number, so each message type
        /// resets to its own minimum.
        /// </summary>
        public void Reset()
        {
            data_.Reset(info_.MinSize);
        }

        /// <summary>
        /// info_ is passed along so the buffer is formatted by this message type's layout.
        /// </summary>
        public override string ToString()
        {
            return data_.ToString(info_);
        }
    }

    /// <summary>
    /// The struct carries a RequestId string at 8 and a TotalCount int at 16. It converts to
    /// Response, where the request types convert to Request.
    /// </summary>
    public struct TradeDownloadBeginReport
    {
        MessageInfo info_;
        MessageData data_;

        public static implicit operator Response(TradeDownloadBeginReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static implicit operator Message(TradeDownloadBeginReport message)
        {
            return new Message(message.Info, message.Data);
        }

        public TradeDownloadBeginReport(int i)
        {
            info_ = SelveRel.Net.TradeCapture.Info.TradeDownloadBeginReport;
            data_ = SelveRel.Net.TradeCapture.Info.TradeDownloadBeginReport.CreateData();
        }

        public TradeDownloadBeginReport(MessageInfo info, MessageData data)
        {
            if (!info.Is(SelveRel.Net.TradeCapture.Info.TradeDownloadBeginReport))
                throw new Exception("Invalid message type cast operation");

            info_ = info;
            data_ = data;
        }

        public string RequestId
        {
            get
            {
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

        /// <summary>
        /// Plain int with no null form and no version gate. On a message made by the int
        /// constructor it reads whatever CreateData left at 16.
        /// </summary>
        public int TotalCount
        {
            get
            {
                return data_.GetInt(16);
            }
            set
            {
                data_.SetInt(16, value);
            }
        }

        public MessageInfo Info
        {
            get
            {
                return info_;
            }
        }

        public MessageData Data
        {
            get
            {
                return data_;
            }
        }

        public TradeDownloadBeginReport Clone()
        {
            MessageData data = data_.Clone();
            return new TradeDownloadBeginReport(info_, data);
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

    /// <summary>
    /// Response with RequestId at 8 and two minor-23 fields right after it: EndOfStream at 16 and
    /// LastTradeId at 17, one byte later.
    /// </summary>
    public struct TradeDownloadEndReport
    {
        MessageInfo info_;
        MessageData data_;

        public static implicit operator Response(TradeDownloadEndReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static implicit operator Message(TradeDownloadEndReport message)
        {
            return new Message(message.Info, message.Data);
        }

        public TradeDownloadEndReport(int i)
        {
            info_ = SelveRel.Net.TradeCapture.Info.TradeDownloadEndReport;
            data_ = SelveRel.Net.TradeCapture.Info.TradeDownloadEndReport.CreateData();
        }

        public TradeDownloadEndReport(MessageInfo info, MessageData data)
        {
            if (!info.Is(SelveRel.Net.TradeCapture.Info.TradeDownloadEndReport))
                throw new Exception("Invalid message type cast operation");

            info_ = info;
            data_ = data;
        }

        public string RequestId
        {
            get
            {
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

        /// <summary>
        /// On new buffers it has three states: true, false and absent. Below minor 23 it always
        /// reads null and writes are dropped, so null alone cannot tell an old buffer from an unset
        /// flag.
        /// </summary>
        public bool? EndOfStream
        {
            get
            {
                if (data_.ProtocolMinorVersion < 23)
                    return null;

                return data_.GetBoolNull(16);
            }
            set
            {
                if (data_.ProtocolMinorVersion >= 23)
                    data_.SetBoolNull(16, value);
            }
        }

        public string LastTradeId
        {
            get
            {
                if (data_.ProtocolMinorVersion < 23)
                    return null;

                return data_.GetStringNull(17);
            }
            set
            {
                if (data_.ProtocolMinorVersion >= 23)
                    data_.SetStringNull(17, value);
            }
        }

        /// <summary>
        /// Same pattern as the request's length method: 0 below minor 23 and the null-aware length
        /// from 23 on, here at offset 17.
        /// </summary>
        public int? GetLastTradeIdLength()
        {
            if (data_.ProtocolMinorVersion < 23)
                return 0;

            return data_.GetStringNullLength(17);
        }

        /// <summary>
        /// Under the minor-23 gate the char-array, copy-out and stream variants silently do nothing
        /// on older buffers.
        /// </summary>
        public void SetLastTradeId(char[] value, int offset, int count)
        {
            if (data_.ProtocolMinorVersion >= 23)
                data_.SetString(17, value, offset, count);
        }

        public void GetLastTradeId(char[] value, int offset)
        {
            if (data_.ProtocolMinorVersion >= 23)
                data_.GetString(17, value, offset);
        }

        public void ReadLastTradeId(System.IO.Stream stream, int size)
        {
            if (data_.ProtocolMinorVersion >= 23)
                data_.ReadString(17, stream, size);
        }

        public void WriteLastTradeId(System.IO.Stream stream)
        {
            if (data_.ProtocolMinorVersion >= 23)
                data_.WriteString(17, stream);
        }

        public MessageInfo Info
        {
            get
            {
                return info_;
            }
        }

        public MessageData Data
        {
            get
            {
                return data_;
            }
        }

        /// <summary>
        /// The copy keeps info_, so the minor-23 fields behave the same way on it as long as the
        /// cloned buffer reports the same minor version.
        /// </summary>
        public TradeDownloadEndReport Clone()
        {
            MessageData data = data_.Clone();
            return new TradeDownloadEndReport(info_, data);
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

    /// <summary>
    /// Carries two strings, its own Id at 8 and a RequestId at 16. Each string has the same set of
    /// property, length, char-array and stream members, differing only in offset.
    /// </summary>
    public struct TradeDownloadCancelRequest
    {
        MessageInfo info_;
        MessageData data_;

        public static implicit operator Request(TradeDownloadCancelRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        public static implicit operator Message(TradeDownloadCancelRequest message)
        {
            return new Message(message.Info, message.Data);
        }

        public TradeDownloadCancelRequest(int i)
        {
            info_ = SelveRel.Net.TradeCapture.Info.TradeDownloadCancelRequest;
            data_ = SelveRel.Net.TradeCapture.Info.TradeDownloadCancelRequest.CreateData();
        }

        public TradeDownloadCancelRequest(MessageInfo info, MessageData data)
        {
            if (!info.Is(SelveRel.Net.TradeCapture.Info.TradeDownloadCancelRequest))
                throw new Exception("Invalid message type cast operation");

            info_ = info;
            data_ = data;
        }

        public string Id
        {
            get
            {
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

        /// <summary>
        /// Starts eight after Id, the same spacing every other message here leaves between offset 8
        /// and the next field.
        /// </summary>
        public string RequestId
        {
            get
            {
                return data_.GetString(16);
            }
            set
            {
                data_.SetString(16, value);
            }
        }

        public int GetRequestIdLength()
        {
            return data_.GetStringLength(16);
        }

        public void SetRequestId(char[] value, int offset, int count)
        {
            data_.SetString(16, value, offset, count);
        }

        public void GetRequestId(char[] value, int offset)
        {
            data_.GetString(16, value, offset);
        }

        public void ReadRequestId(System.IO.Stream stream, int size)
        {
            data_.ReadString(16, stream, size);
        }

        public void WriteRequestId(System.IO.Stream stream)
        {
            data_.WriteString(16, stream);
        }

        public MessageInfo Info
        {
            get
            {
                return info_;
            }
        }

        public MessageData Data
        {
            get
            {
                return data_;
            }
        }

        public TradeDownloadCancelRequest Clone()
        {
            MessageData data = data_.Clone();
            return new TradeDownloadCancelRequest(info_, data);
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

    /// <summary>
    /// Response holding only RequestId at 8, with no fields beyond the members every message here
    /// shares.
    /// </summary>
    public struct TradeDownloadCancelReport
    {
        MessageInfo info_;
        MessageData data_;

        public static implicit operator Response(TradeDownloadCancelReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static implicit operator Message(TradeDownloadCancelReport message)
        {
            return new Message(message.Info, message.Data);
        }

        public TradeDownloadCancelReport(int i)
        {
            info_ = SelveRel.Net.TradeCapture.Info.TradeDownloadCancelReport;
            data_ = SelveRel.Net.TradeCapture.Info.TradeDownloadCancelReport.CreateData();
        }

        public TradeDownloadCancelReport(MessageInfo info, MessageData data)
        {
            if (!info.Is(SelveRel.Net.TradeCapture.Info.TradeDownloadCancelReport))
                throw new Exception("Invalid message type cast operation");

            info_ = info;
            data_ = data;
        }

        public string RequestId
        {
            get
            {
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

        public MessageInfo Info
        {
            get
            {
                return info_;
            }
        }

        public MessageData Data
        {
            get
            {
                return data_;
            }
        }

        public TradeDownloadCancelReport Clone()
        {
            MessageData data = data_.Clone();
            return new TradeDownloadCancelReport(info_, data);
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

    /// <summary>
    /// Id at 8, a nullable From at 16 and SkipCancel at 24. There are no minor-23 fields, so none
    /// of its members read the buffer's version.
    /// </summary>
    public struct TradeSubscribeRequest
    {
        MessageInfo info_;
        MessageData data_;

        public static implicit operator Request(TradeSubscribeRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        public static implicit operator Message(TradeSubscribeRequest message)
        {
            return new Message(message.Info, message.Data);
        }

        public TradeSubscribeRequest(int i)
        {
            info_ = SelveRel.Net.TradeCapture.Info.TradeSubscribeRequest;
            data_ = SelveRel.Net.TradeCapture.Info.TradeSubscribeRequest.CreateData();
        }

        public TradeSubscribeRequest(MessageInfo info, MessageData data)
        {
            if (!info.Is(SelveRel.Net.TradeCapture.Info.TradeSubscribeRequest))
                throw new Exception("Invalid message type cast operation");

            info_ = info;
            data_ = data;
        }

        public string Id
        {
            get
            {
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

        /// <summary>
        /// Same name as the download request's field but at offset 16 instead of 20. Offsets are
        /// set per message type, so they cannot be copied between structs.
        /// </summary>
        public DateTime? From
        {
            get
            {
                return data_.GetDateTimeNull(16);
            }
            set
            {
                data_.SetDateTimeNull(16, value);
            }
        }

        /// <summary>
        /// Unlike EndOfStream it is non-nullable, so it has only two states and no way to be marked
        /// unset.
        /// </summary>
        public bool SkipCancel
        {
            get
            {
                return data_.GetBool(24);
            }
            set
            {
                data_.SetBool(24, value);
            }
        }

        public MessageInfo Info
        {
            get
            {
                return info_;
            }
        }

        public MessageData Data
        {
            get
            {
                return data_;
            }
        }

        public TradeSubscribeRequest Clone()
        {
            MessageData data = data_.Clone();
            return new TradeSubscribeRequest(info_, data);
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

    /// <summary>
    /// Offsets match TradeDownloadBeginReport (RequestId at 8, TotalCount at 16). The wrapping
    /// constructor still tests Is against Info.TradeSubscribeBeginReport, not the download layout.
    /// </summary>
    public struct TradeSubscribeBeginReport
    {
        MessageInfo info_;
        MessageData data_;

        public static implicit operator Response(TradeSubscribeBeginReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static implicit operator Message(TradeSubscribeBeginReport message)
        {
            return new Message(message.Info, message.Data);
        }

        public TradeSubscribeBeginReport(int i)
        {
            info_ = SelveRel.Net.TradeCapture.Info.TradeSubscribeBeginReport;
            data_ = SelveRel.Net.TradeCapture.Info.TradeSubscribeBeginReport.CreateData();
        }

        public TradeSubscribeBeginReport(MessageInfo info, MessageData data)
        {
            if (!info.Is(SelveRel.Net.TradeCapture.Info.TradeSubscribeBeginReport))
                throw new Exception("Invalid message type cast operation");

            info_ = info;
            data_ = data;
        }

        public string RequestId
        {
            get
            {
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

        /// <summary>
        /// Same int at 16 as in the download begin report, read and written with no version gate.
        /// </summary>
        public int TotalCount
        {
            get
            {
                return data_.GetInt(16);
            }
            set
            {
                data_.SetInt(16, value);
            }
        }

        public MessageInfo Info
        {
            get
            {
                return info_;
            }
        }

        public MessageData Data
        {
            get
            {
                return data_;
            }
        }

        public TradeSubscribeBeginReport Clone()
        {
            MessageData data = data_.Clone();
            return new TradeSubscribeBeginReport(info_, data);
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

    /// <summary>
    /// Unlike TradeDownloadEndReport it has neither EndOfStream nor LastTradeId, so nothing in it
    /// depends on the protocol minor version.
    /// </summary>
    public struct TradeSubscribeEndReport
    {
        MessageInfo info_;
        MessageData data_;

        public static implicit operator Response(TradeSubscribeEndReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static implicit operator Message(TradeSubscribeEndReport message)
        {
            return new Message(message.Info, message.Data);
        }

        public TradeSubscribeEndReport(int i)
        {
            info_ = SelveRel.Net.TradeCapture.Info.TradeSubscribeEndReport;
            data_ = SelveRel.Net.TradeCapture.Info.TradeSubscribeEndReport.CreateData();
        }

        /// <summary>
        /// Info for any other message type is refused by Is with a plain Exception, even if its
        /// buffer happens to hold a string at 8.
        /// </summary>
        public TradeSubscribeEndReport(MessageInfo info, MessageData data)
        {
            if (!info.Is(SelveRel.Net.TradeCapture.Info.TradeSubscribeEndReport))
                throw new Exception("Invalid message type cast operation");

            info_ = info;
            data_ = data;
        }

        public string RequestId
        {
            get
            {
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

        public MessageInfo Info
        {
            get
            {
                return info_;
            }
        }

        public MessageData Data
        {
            get
            {
                return data_;
            }
        }

        public TradeSubscribeEndReport Clone()
        {
            MessageData data = data_.Clone();
            return new TradeSubscribeEndReport(info_, data);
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

    /// <summary>
    /// Request holding only Id at 8. It converts to Request and Message like the other request
    /// types.
    /// </summary>
    public struct TradeUnsubscribeRequest
    {
        MessageInfo info_;
        MessageData data_;

        public static implicit operator Request(TradeUnsubscribeRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        public static implicit operator Message(TradeUnsubscribeRequest message)
        {
            return new Message(message.Info, message.Data);
        }

        /// <summary>
        /// As in the other message types, the int is ignored; the layout and a new buffer come from
        /// Info.TradeUnsubscribeRequest.
        /// </summary>
        public TradeUnsubscribeRequest(int i)
        {
            info_ = SelveRel.Net.TradeCapture.Info.TradeUnsubscribeRequest;
            data_ = SelveRel.Net.TradeCapture.Info.TradeUnsubscribeRequest.CreateData();
        }

        public TradeUnsubscribeRequest(MessageInfo info, MessageData data)
        {
            if (!info.Is(SelveRel.Net.TradeCapture.Info.TradeUnsubscribeRequest))
                throw new Exception("Invalid message type cast operation");

            info_ = info;
            data_ = data;
        }

        public string Id
        {
            get
            {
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

        public MessageInfo Info
        {
            get
            {
                return info_;
            }
        }

        public MessageData Data
        {
            get
            {
                return data_;
            }
        }

        public TradeUnsubscribeRequest Clone()
        {
            MessageData data = data_.Clone();
            return new TradeUnsubscribeRequest(info_, data);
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

    /// <summary>
    /// Response holding only RequestId at 8, the same layout as the other reports that carry no
    /// further fields.
    /// </summary>
    public struct TradeUnsubscribeReport
    {
        MessageInfo info_;
        MessageData data_;

        public static implicit operator Response(TradeUnsubscribeReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static implicit operator Message(TradeUnsubscribeReport message)
        {
            return new Message(message.Info, message.Data);
        }

        public TradeUnsubscribeReport(int i)
        {
            info_ = SelveRel.Net.TradeCapture.Info.TradeUnsubscribeReport;
            data_ = SelveRel.Net.TradeCapture.Info.TradeUnsubscribeReport.CreateData();
        }

        public TradeUnsubscribeReport(MessageInfo info, MessageData data)
        {
            if (!info.Is(SelveRel.Net.TradeCapture.Info.TradeUnsubscribeReport))
                throw new Exception("Invalid message type cast operation");

            info_ = info;
            data_ = data;
        }

        public string RequestId
        {
            get
            {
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

        public MessageInfo Info
        {
            get
            {
                return info_;
            }
        }

        public MessageData Data
        {
            get
            {
                return data_;
            }
        }

        /// <summary>
        /// The clone keeps the same info_ and gets a buffer from data_.Clone(), so resetting or
        /// writing the copy does not go through this struct's data_.
        /// </summary>
        public TradeUnsubscribeReport Clone()
        {
            MessageData data = data_.Clone();
            return new TradeUnsubscribeReport(info_, data);
        }

        /// <summary>
        /// Only MinSize from info_ is passed, so the reset size follows this report's layout.
        /// </summary>
        public void Reset()
        {
            data_.Reset(info_.MinSize);
        }

        /// <summary>
        /// Formatting is delegated to data_ with this type's info_, which supplies the layout it
        /// prints by.
        /// </summary>
        public override string ToString()
        {
            return data_.ToString(info_);
        }
    }
}
