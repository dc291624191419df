/*
 * Typed views over a MessageData buffer whose layout is described by a MessageInfo, for download
 * reports, download cancel request and report, reject and notification messages, plus arrays of
 * enum values stored in such a buffer. Each message struct pairs a MessageInfo with its
 * MessageData and reads or writes fields at fixed byte offsets through data_, so all reads and
 * writes go to that data_ object. A message is built either empty from its registered Info
 * descriptor or around an existing info and data pair, which is first checked with Info.Is.
 * Implicit conversions hand the same info and data to the generic Message, Response or Request
 * wrappers. The array structs hold a data object and the offset of an array inside it, and gate
 * every access on the protocol minor version.
 */
namespace SelveRel.Net.QuoteStore
{
    using System;
    using SelveRel.Net.Core;

    // Download request data report
    public struct DownloadDataReport
    {
        /// <summary>
        /// Descriptor for this message; Reset takes the minimum size from it and ToString uses it
        /// to format data_.
        /// </summary>
        private MessageInfo info_;
        /// <summary>
        /// Buffer that holds every field value; each accessor below passes a fixed offset into it
        /// instead of keeping its own copy.
        /// </summary>
        private MessageData data_;

        #region Common
        /// <summary>
        /// Wraps the same Info and Data in a Response, so the report can be passed where a generic
        /// response is expected without copying fields.
        /// </summary>
        public static implicit operator Response(DownloadDataReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static implicit operator Message(DownloadDataReport message)
        {
            return new Message(message.Info, message.Data);
        }

        /// <summary>
        /// Builds an empty report from the registered DownloadDataReport descriptor, which creates
        /// its own fresh data object.
        /// </summary>
        public DownloadDataReport(int i)
        {
            this.info_ = SelveRel.Net.QuoteStore.Info.DownloadDataReport;
            this.data_ = SelveRel.Net.QuoteStore.Info.DownloadDataReport.CreateData();
        }

        /// <summary>
        /// Wraps existing data, such as a received message, after checking with Info.Is that the
        /// descriptor matches DownloadDataReport; a mismatch throws before any field is stored.
        /// </summary>
        public DownloadDataReport(MessageInfo info, MessageData data)
        {
            if (!info.Is(SelveRel.Net.QuoteStore.Info.DownloadDataReport))
                throw new Exception("Invalid message type cast operation");
            this.info_ = info;
            this.data_ = data;
        }
        #endregion // Common

        #region Fields
        /// <summary>
        /// Download data identifier
        /// </summary>
        public string RequestId
        {
            // RequestId lives at offset 8, the first field; DownloadEndReport and
            // DownloadCancelReport put it at the same offset, while DownloadCancelRequest puts it
            // at 16.
            get { return this.data_.GetString(8);  }
             set { this.data_.SetString(8, value); }
        }

        /// <summary>
        /// Get length for string RequestId
        /// </summary>
        public int GetRequestIdLength() { return this.data_.GetStringLength(8); }

        /// <summary>
        /// Sets RequestId from count characters of value, starting at index offset, so a caller can
        /// fill it from a buffer without building a string.
        /// </summary>
        public void SetRequestId(char[] value, int offset, int count) { this.data_.SetString(8, value, offset, count); }

        /// <summary>
        /// Copies the stored RequestId into value starting at index offset; value needs room for
        /// GetRequestIdLength() characters from there.
        /// </summary>
        public void GetRequestId(char[] value, int offset) { this.data_.GetString(8, value, offset); }

        /// <summary>
        /// Fills RequestId with size units read from stream, so the value goes from the stream into
        /// the message without an intermediate string.
        /// </summary>
        public void ReadRequestId(System.IO.Stream stream, int size) { this.data_.ReadString(8, stream, size); }

        /// <summary>
        /// Writes the stored RequestId straight to stream.
        /// </summary>
        public void WriteRequestId(System.IO.Stream stream) { this.data_.WriteString(8, stream); }

        /// <summary>
        /// Id
        /// </summary>
        public string Id
        {
            // Id is the second field, 8 bytes after RequestId at offset 16.
            get { return this.data_.GetString(16);  }
             set { this.data_.SetString(16, value); }
        }

        /// <summary>
        /// Get length for string Id
        /// </summary>
        public int GetIdLength() { return this.data_.GetStringLength(16); }

        public void SetId(char[] value, int offset, int count) { this.data_.SetString(16, value, offset, count); }

        public void GetId(char[] value, int offset) { this.data_.GetString(16, value, offset); }

        public void ReadId(System.IO.Stream stream, int size) { this.data_.ReadString(16, stream, size); }

        public void WriteId(System.IO.Stream stream) { this.data_.WriteString(16, stream); }

        /// <summary>
        /// Chunk
        /// </summary>
        public System.Byte[] Chunk
        {
            // Chunk holds raw bytes at offset 24; the getter returns the bytes as a byte array and
            // GetChunkSize reports their count.
            get { return this.data_.GetBytes(24);  }
             set { this.data_.SetBytes(24, value); }
        }

        /// <summary>
        /// Get size for data Chunk
        /// </summary>
        public int GetChunkSize() { return this.data_.GetBytesSize(24); }

        /// <summary>
        /// Stores size bytes from value starting at offset as the chunk.
        /// </summary>
        public void SetChunk(System.Byte[] value, int offset, int size) { this.data_.SetBytes(24, value, offset, size); }

        /// <summary>
        /// Copies the stored chunk into value starting at offset; value needs room for
        /// GetChunkSize() bytes past that index.
        /// </summary>
        public void GetChunk(System.Byte[] value, int offset) { this.data_.GetBytes(24, value, offset); }

        /// <summary>
        /// Reads count bytes from stream into the chunk field.
        /// </summary>
        public void ReadChunk(System.IO.Stream stream, int count) { this.data_.ReadBytes(24, stream, count); }

        public void WriteChunk(System.IO.Stream stream) { this.data_.WriteBytes(24, stream); }

        /// <summary>
        /// Last chunk in chank sequence
        /// </summary>
        public System.Boolean Last
        {
            // Boolean at offset 32 marking whether this chunk ends its sequence, so a reader can
            // tell when to stop collecting chunks for a RequestId.
            get { return this.data_.GetBool(32);  }
             set { this.data_.SetBool(32, value); }
        }
        #endregion // Fields

        #region Routine        
        /// <summary>
        /// Descriptor checked or assigned at construction; Clone, Reset and ToString depend on it.
        /// </summary>
        public MessageInfo Info { get { return this.info_; } }
        
        public MessageData Data { get { return this.data_; } }

        /// <summary>
        /// Clones data_ and wraps the copy with the same Info, so the returned report has a
        /// separate data object; the constructor's type check runs again and passes because Info is
        /// unchanged.
        /// </summary>
        public DownloadDataReport Clone()
        {
            MessageData data = this.data_.Clone();
            return new DownloadDataReport(Info, data);
        }

        /// <summary>
        /// Resets data_ to the minimum size taken from Info, leaving this struct wrapping the same
        /// data object.
        /// </summary>
        public void Reset()
        {
            this.data_.Reset(Info.MinSize);
        }

        /// <summary>
        /// Formats the buffer contents with the help of Info rather than listing fields here.
        /// </summary>
        public override string ToString()
        {
            return this.data_.ToString(Info);
        }
        #endregion // Routine
    }
    

    // Download data end report
    public struct DownloadEndReport
    {
        private MessageInfo info_;
        private MessageData data_;

        #region Common
        /// <summary>
        /// Like the data report, the end report converts to a Response carrying the same info and
        /// data.
        /// </summary>
        public static implicit operator Response(DownloadEndReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static implicit operator Message(DownloadEndReport message)
        {
            return new Message(message.Info, message.Data);
        }

        /// <summary>
        /// Creates an empty end report from the registered DownloadEndReport descriptor.
        /// </summary>
        public DownloadEndReport(int i)
        {
            this.info_ = SelveRel.Net.QuoteStore.Info.DownloadEndReport;
            this.data_ = SelveRel.Net.QuoteStore.Info.DownloadEndReport.CreateData();
        }

        /// <summary>
        /// Accepts the pair only when info.Is matches DownloadEndReport; otherwise it throws and
        /// nothing is stored.
        /// </summary>
        public DownloadEndReport(MessageInfo info, MessageData data)
        {
            if (!info.Is(SelveRel.Net.QuoteStore.Info.DownloadEndReport))
                throw new Exception("Invalid message type cast operation");
            this.info_ = info;
            this.data_ = data;
        }
        #endregion // Common

        #region Fields
        /// <summary>
        /// Download data identifier
        /// </summary>
        public string RequestId
        {
            // RequestId at offset 8 is the only field of this message.
            get { return this.data_.GetString(8);  }
             set { this.data_.SetString(8, value); }
        }

        /// <summary>
        /// Get length for string RequestId
        /// </summary>
        public int GetRequestIdLength() { return this.data_.GetStringLength(8); }

        public void SetRequestId(char[] value, int offset, int count) { this.data_.SetString(8, value, offset, count); }

        public void GetRequestId(char[] value, int offset) { this.data_.GetString(8, value, offset); }

        public void ReadRequestId(System.IO.Stream stream, int size) { this.data_.ReadString(8, stream, size); }

        public void WriteRequestId(System.IO.Stream stream) { this.data_.WriteString(8, stream); }
        #endregion // Fields

        #region Routine        
        public MessageInfo Info { get { return this.info_; } }
        
        public MessageData Data { get { return this.data_; } }

        /// <summary>
        /// Returns a new view over data_.Clone(), so later changes to the copy do not go to this
        /// report's data_.
        /// </summary>
        public DownloadEndReport Clone()
        {
            MessageData data = this.data_.Clone();
            return new DownloadEndReport(Info, data);
        }

        /// <summary>
        /// Resets data_ to Info.MinSize.
        /// </summary>
        public void Reset()
        {
            this.data_.Reset(Info.MinSize);
        }

        public override string ToString()
        {
            return this.data_.ToString(Info);
        }
        #endregion // Routine
    }

    // Download data cancel
    public struct DownloadCancelRequest
    {
        private MessageInfo info_;
        private MessageData data_;

        #region Common
        /// <summary>
        /// The cancel request is the only message here that converts to Request instead of
        /// Response.
        /// </summary>
        public static implicit operator Request(DownloadCancelRequest message)
        {
            return new Request(message.Info, message.Data);
        }

        public static implicit operator Message(DownloadCancelRequest message)
        {
            return new Message(message.Info, message.Data);
        }

        public DownloadCancelRequest(int i)
        {
            // Builds an empty cancel request from the registered DownloadCancelRequest descriptor.
            this.info_ = SelveRel.Net.QuoteStore.Info.DownloadCancelRequest;
            this.data_ = SelveRel.Net.QuoteStore.Info.DownloadCancelRequest.CreateData();
        }

        public DownloadCancelRequest(MessageInfo info, MessageData data)
        {
            // Throws unless info.Is matches DownloadCancelRequest, so a wrong pair never reaches
            // the offset-based accessors.
            if (!info.Is(SelveRel.Net.QuoteStore.Info.DownloadCancelRequest))
                throw new Exception("Invalid message type cast operation");
            this.info_ = info;
            this.data_ = data;
        }
        #endregion // Common

        #region Fields
        /// <summary>
        /// Id
        /// </summary>
        public string Id
        {
            // Here Id comes first at offset 8 and RequestId second at 16, the reverse of
            // DownloadDataReport.
            get { return this.data_.GetString(8);  }
             set { this.data_.SetString(8, value); }
        }

        /// <summary>
        /// Get length for string Id
        /// </summary>
        public int GetIdLength() { return this.data_.GetStringLength(8); }

        public void SetId(char[] value, int offset, int count) { this.data_.SetString(8, value, offset, count); }

        public void GetId(char[] value, int offset) { this.data_.GetString(8, value, offset); }

        public void ReadId(System.IO.Stream stream, int size) { this.data_.ReadString(8, stream, size); }

        public void WriteId(System.IO.Stream stream) { this.data_.WriteString(8, stream); }

        /// <summary>
        /// Download data identifier
        /// </summary>
        public string RequestId
        {
            // RequestId at offset 16, the second field of this message.
            get { return this.data_.GetString(16);  }
             set { this.data_.SetString(16, value); }
        }

        /// <summary>
        /// Get length for string RequestId
        /// </summary>
        public int GetRequestIdLength() { return this.data_.GetStringLength(16); }

        /// <summary>
        /// Sets RequestId at offset 16 from count characters of value, beginning at index offset.
        /// </summary>
        public void SetRequestId(char[] value, int offset, int count) { this.data_.SetString(16, value, offset, count); }

        public void GetRequestId(char[] value, int offset) { this.data_.GetString(16, value, offset); }

        public void ReadRequestId(System.IO.Stream stream, int size) { this.data_.ReadString(16, stream, size); }

        public void WriteRequestId(System.IO.Stream stream) { this.data_.WriteString(16, stream); }
        #endregion // Fields

        #region Routine        
        public MessageInfo Info { get { return this.info_; } }
        
        public MessageData Data { get { return this.data_; } }

        /// <summary>
        /// Clone copies data_ and rewraps it with the same Info.
        /// </summary>
        public DownloadCancelRequest Clone()
        {
            MessageData data = this.data_.Clone();
            return new DownloadCancelRequest(Info, data);
        }

        public void Reset()
        {
            this.data_.Reset(Info.MinSize);
        }

        public override string ToString()
        {
            return this.data_.ToString(Info);
        }
        #endregion // Routine
    }
    

    // Download data cancel result
    public struct DownloadCancelReport
    {
        private MessageInfo info_;
        private MessageData data_;

        #region Common
        /// <summary>
        /// Converts to Response, carrying the same info and data.
        /// </summary>
        public static implicit operator Response(DownloadCancelReport message)
        {
            return new Response(message.Info, message.Data);
        }

        public static implicit operator Message(DownloadCancelReport message)
        {
            return new Message(message.Info, message.Data);
        }

        public DownloadCancelReport(int i)
        {
            // Empty cancel report built from the registered DownloadCancelReport descriptor.
            this.info_ = SelveRel.Net.QuoteStore.Info.DownloadCancelReport;
            this.data_ = SelveRel.Net.QuoteStore.Info.DownloadCancelReport.CreateData();
        }

        public DownloadCancelReport(MessageInfo info, MessageData data)
        {
            // Only a descriptor matching DownloadCancelReport is accepted; anything else throws.
            if (!info.Is(SelveRel.Net.QuoteStore.Info.DownloadCancelReport))
                throw new Exception("Invalid message type cast operation");
            this.info_ = info;
            this.data_ = data;
        }
        #endregion // Common

        #region Fields
        /// <summary>
        /// Download data identifier
        /// </summary>
        public string RequestId
        {
            // RequestId at offset 8 is the single field of this report.
            get { return this.data_.GetString(8);  }
             set { this.data_.SetString(8, value); }
        }

        /// <summary>
        /// Get length for string RequestId
        /// </summary>
        public int GetRequestIdLength() { return this.data_.GetStringLength(8); }

        public void SetRequestId(char[] value, int offset, int count) { this.data_.SetString(8, value, offset, count); }

        public void GetRequestId(char[] value, int offset) { this.data_.GetString(8, value, offset); }

        public void ReadRequestId(System.IO.Stream stream, int size) { this.data_.ReadString(8, stream, size); }

        public void WriteRequestId(System.IO.Stream stream) { this.data_.WriteString(8, stream); }
        #endregion // Fields

        #region Routine        
        public MessageInfo Info { get { return this.info_; } }
        
        public MessageData Data { get { return this.data_; } }

        /// <summary>
        /// Returns an independent copy built from data_.Clone() and the same Info.
        /// </summary>
        public DownloadCancelReport Clone()
        {
            MessageData data = this.data_.Clone();
            return new DownloadCancelReport(Info, data);
        }

        public void Reset()
        {
            this.data_.Reset(Info.MinSize);
        }

        public override string ToString()
        {
            return this.data_.ToString(Info);
        }
        #endregion // Routine
    }

    /// <summary>
    /// View over an array of RejectReason values stored inside a MessageData at offset_; each item
    /// is stored as an unsigned 32-bit integer.
    /// </summary>
    public struct RejectReasonArray
    {
        private MessageData data_;
        private int offset_;
        /// <summary>
        /// Stored by the constructor; only the minor version is compared with the data in the
        /// members below.
        /// </summary>
        private int protocolMajorVersion_;
        /// <summary>
        /// Minor version from which this array exists; when it is greater than
        /// data_.ProtocolMinorVersion the array counts as absent.
        /// </summary>
        private int protocolMinorVersion_;

        #region Routine

        /// <summary>
        /// Both versions default to 0, and 0 is never greater than a data minor version of 0 or
        /// more, so with the defaults every member reaches the data.
        /// </summary>
        public RejectReasonArray(Core.MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            this.data_ = data;
            this.offset_ = offset;
            this.protocolMajorVersion_ = protocolMajorVersion;
            this.protocolMinorVersion_ = protocolMinorVersion;
        }

        /// <summary>
        /// Resizes the array to length items of 4 bytes each, the width of the uint each item is
        /// stored as; when the data's minor version is lower than the array's the call does
        /// nothing.
        /// </summary>
        public void Resize(int length)
        {
            if (this.protocolMinorVersion_ <= this.data_.ProtocolMinorVersion)
                this.data_.ResizeArray(this.offset_, length, 4);
        }

        public int Length
        {
            get
            {
                // Reports 0 for an absent array, e.g. array minor version 3 with data at minor 2,
                // so a loop over Length runs no times instead of touching the data.
                if (this.protocolMinorVersion_ > this.data_.ProtocolMinorVersion)
                    return 0;
                return this.data_.GetArrayLength(this.offset_);
            }
        }

        public RejectReason this[int index]
        {
            get
            {
                // Reading an item from an absent array throws, unlike Length and the setter, which
                // fail quietly.
                if (this.protocolMinorVersion_ > this.data_.ProtocolMinorVersion)
                    throw new Exception("The array of enums cannot be obtained due to protocol version: RejectReason");
                // Turns the item index into a byte position inside data_ relative to the array at
                // offset_.
                var offset = this.data_.GetArrayItemOffset(this.offset_, index);
                // The stored uint is cast through int to the enum; the setter below stores the
                // enum back as uint.
                return (RejectReason)(int)data_.GetUInt(offset);
            }
            set
            {
                // Writes to an absent array are dropped without error, so callers cannot tell from
                // the setter that nothing was stored.
                if (this.protocolMinorVersion_ > this.data_.ProtocolMinorVersion)
                    return;
                var offset = this.data_.GetArrayItemOffset(this.offset_, index);
                // Stores the enum value as its uint form at the item's position.
                this.data_.SetUInt(offset, (uint)value);
            }
        }

        #endregion // Routine
    }

    /// <summary>
    /// Same layout and version gating as RejectReasonArray, but each item may be null.
    /// </summary>
    public struct RejectReasonNullArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        #region Routine

        public RejectReasonNullArray(Core.MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            this.data_ = data;
            this.offset_ = offset;
            this.protocolMajorVersion_ = protocolMajorVersion;
            this.protocolMinorVersion_ = protocolMinorVersion;
        }

        /// <summary>
        /// Same resize as the non-null array: length items of width 4, skipped when the data's
        /// minor version is lower.
        /// </summary>
        public void Resize(int length)
        {
            if (this.protocolMinorVersion_ <= this.data_.ProtocolMinorVersion)
                this.data_.ResizeArray(this.offset_, length, 4);
        }

        public int Length
        {
            get
            {
                // An absent array reports length 0 here as well.
                if (this.protocolMinorVersion_ > this.data_.ProtocolMinorVersion)
                    return 0;
                return this.data_.GetArrayLength(this.offset_);
            }
        }

        public RejectReason? this[int index]
        {
            get
            {
                if (this.protocolMinorVersion_ > this.data_.ProtocolMinorVersion)
                    throw new Exception("The array of enums cannot be obtained due to protocol version: RejectReason");
                var offset = this.data_.GetArrayItemOffset(this.offset_, index);
                // Reads the item as a nullable uint; a null stored value comes back as a null
                // RejectReason instead of a cast.
                var value = this.data_.GetUIntNull(offset);
                if (value != null)
                    return (RejectReason)(int)value;
                else
                    return null;
            }
            set
            {
                if (this.protocolMinorVersion_ > this.data_.ProtocolMinorVersion)
                    return;
                var offset = this.data_.GetArrayItemOffset(this.offset_, index);
                // A non-null enum is stored as uint; null is passed through so the item reads back
                // as null.
                if (value != null)
                    this.data_.SetUIntNull(offset, (uint)value);
                else
                    this.data_.SetUIntNull(offset, null);
            }
        }

        #endregion // Routine
    }

    // Service command execution rejected by server
    public struct Reject
    {
        /// <summary>
        /// Reject message: the request it refers to, a reason code and a text.
        /// </summary>
        private MessageInfo info_;
        private MessageData data_;

        #region Common
        /// <summary>
        /// Reject converts to Response, carrying the same info and data.
        /// </summary>
        public static implicit operator Response(Reject message)
        {
            return new Response(message.Info, message.Data);
        }

        public static implicit operator Message(Reject message)
        {
            return new Message(message.Info, message.Data);
        }

        public Reject(int i)
        {
            // Empty Reject built from the registered Reject descriptor.
            this.info_ = SelveRel.Net.QuoteStore.Info.Reject;
            this.data_ = SelveRel.Net.QuoteStore.Info.Reject.CreateData();
        }

        public Reject(MessageInfo info, MessageData data)
        {
            // Throws unless info.Is matches Reject.
            if (!info.Is(SelveRel.Net.QuoteStore.Info.Reject))
                throw new Exception("Invalid message type cast operation");
            this.info_ = info;
            this.data_ = data;
        }
        #endregion // Common

        #region Fields
        /// <summary>
        /// RequestId
        /// </summary>
        public string RequestId
        {
            get { return this.data_.GetString(8);  }
             set { this.data_.SetString(8, value); }
        }

        /// <summary>
        /// Get length for string RequestId
        /// </summary>
        public int GetRequestIdLength() { return this.data_.GetStringLength(8); }

        public void SetRequestId(char[] value, int offset, int count) { this.data_.SetString(8, value, offset, count); }

        public void GetRequestId(char[] value, int offset) { this.data_.GetString(8, value, offset); }

        public void ReadRequestId(System.IO.Stream stream, int size) { this.data_.ReadString(8, stream, size); }

        public void WriteRequestId(System.IO.Stream stream) { this.data_.WriteString(8, stream); }

        /// <summary>
        /// Reason
        /// </summary>
        public RejectReason Reason
        {
            // Reason is stored as a uint at offset 16 and cast to RejectReason on read, so any
            // stored number comes back as an enum value even if it has no named member.
            get { return (RejectReason)data_.GetUInt(16);  }
             set { data_.SetUInt(16, (uint)value); }
        }

        /// <summary>
        /// Text
        /// </summary>
        public string Text
        {
            // Text at offset 20, four bytes after the uint Reason, and read through the UString
            // accessors rather than the String ones used for RequestId.
            get { return this.data_.GetUString(20);  }
             set { this.data_.SetUString(20, value); }
        }

        /// <summary>
        /// Get length for string Text
        /// </summary>
        public int GetTextLength() { return this.data_.GetUStringLength(20); }

        /// <summary>
        /// Sets Text from count characters of value starting at index offset, using the same
        /// UString accessors as the property.
        /// </summary>
        public void SetText(char[] value, int offset, int count) { this.data_.SetUString(20, value, offset, count); }

        public void GetText(char[] value, int offset) { this.data_.GetUString(20, value, offset); }

        /// <summary>
        /// Reads size units from stream into Text.
        /// </summary>
        public void ReadText(System.IO.Stream stream, int size) { this.data_.ReadUString(20, stream, size); }

        public void WriteText(System.IO.Stream stream) { this.data_.WriteUString(20, stream); }
        #endregion // Fields

        #region Routine        
        public MessageInfo Info { get { return this.info_; } }
        
        public MessageData Data { get { return this.data_; } }

        /// <summary>
        /// Clone of data_ wrapped as a new Reject with the same Info.
        /// </summary>
        public Reject Clone()
        {
            MessageData data = this.data_.Clone();
            return new Reject(Info, data);
        }

        public void Reset()
        {
            // Resets data_ to Info.MinSize.
            this.data_.Reset(Info.MinSize);
        }

        public override string ToString()
        {
            return this.data_.ToString(Info);
        }
        #endregion // Routine
    }

    /// <summary>
    /// Array of NotificationType values at offset_ in the data, with the same minor-version gate as
    /// the RejectReason arrays.
    /// </summary>
    public struct NotificationTypeArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        #region Routine

        public NotificationTypeArray(Core.MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            this.data_ = data;
            this.offset_ = offset;
            this.protocolMajorVersion_ = protocolMajorVersion;
            this.protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            // Resizes with 4-byte items only when the array's minor version does not exceed the
            // data's.
            if (this.protocolMinorVersion_ <= this.data_.ProtocolMinorVersion)
                this.data_.ResizeArray(this.offset_, length, 4);
        }

        public int Length
        {
            get
            {
                // Returns 0 when the data's protocol minor version is below the array's.
                if (this.protocolMinorVersion_ > this.data_.ProtocolMinorVersion)
                    return 0;
                return this.data_.GetArrayLength(this.offset_);
            }
        }

        public NotificationType this[int index]
        {
            get
            {
                // Throws on read when the array is absent for the data's minor version.
                if (this.protocolMinorVersion_ > this.data_.ProtocolMinorVersion)
                    throw new Exception("The array of enums cannot be obtained due to protocol version: NotificationType");
                var offset = this.data_.GetArrayItemOffset(this.offset_, index);
                // Reads the uint at the item's position and casts it through int to
                // NotificationType.
                return (NotificationType)(int)data_.GetUInt(offset);
            }
            set
            {
                // A write to an absent array returns without storing anything.
                if (this.protocolMinorVersion_ > this.data_.ProtocolMinorVersion)
                    return;
                var offset = this.data_.GetArrayItemOffset(this.offset_, index);
                this.data_.SetUInt(offset, (uint)value);
            }
        }

        #endregion // Routine
    }

    /// <summary>
    /// Nullable variant of NotificationTypeArray; null items are stored and read through the
    /// UIntNull accessors.
    /// </summary>
    public struct NotificationTypeNullArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        #region Routine

        public NotificationTypeNullArray(Core.MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            this.data_ = data;
            this.offset_ = offset;
            this.protocolMajorVersion_ = protocolMajorVersion;
            this.protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            if (this.protocolMinorVersion_ <= this.data_.ProtocolMinorVersion)
                this.data_.ResizeArray(this.offset_, length, 4);
        }

        public int Length
        {
            get
            {
                if (this.protocolMinorVersion_ > this.data_.ProtocolMinorVersion)
                    return 0;
                return this.data_.GetArrayLength(this.offset_);
            }
        }

        public NotificationType? this[int index]
        {
            get
            {
                if (this.protocolMinorVersion_ > this.data_.ProtocolMinorVersion)
                    throw new Exception("The array of enums cannot be obtained due to protocol version: NotificationType");
                var offset = this.data_.GetArrayItemOffset(this.offset_, index);
                // A null stored item yields null; any other value is cast to NotificationType.
                var value = this.data_.GetUIntNull(offset);
                if (value != null)
                    return (NotificationType)(int)value;
                else
                    return null;
            }
            set
            {
                if (this.protocolMinorVersion_ > this.data_.ProtocolMinorVersion)
                    return;
                var offset = this.data_.GetArrayItemOffset(this.offset_, index);
                // Null is passed through as null; other values are stored as uint.
                if (value != null)
                    this.data_.SetUIntNull(offset, (uint)value);
                else
                    this.data_.SetUIntNull(offset, null);
            }
        }

        #endregion // Routine
    }

    /// <summary>
    /// Array of NotificationSeverity values at offset_, gated on the protocol minor version like
    /// the other enum arrays.
    /// </summary>
    public struct NotificationSeverityArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        #region Routine

        public NotificationSeverityArray(Core.MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            this.data_ = data;
            this.offset_ = offset;
            this.protocolMajorVersion_ = protocolMajorVersion;
            this.protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            // Skipped when the array's minor version is above the data's; otherwise resized with
            // 4-byte items.
            if (this.protocolMinorVersion_ <= this.data_.ProtocolMinorVersion)
                this.data_.ResizeArray(this.offset_, length, 4);
        }

        public int Length
        {
            get
            {
                if (this.protocolMinorVersion_ > this.data_.ProtocolMinorVersion)
                    return 0;
                return this.data_.GetArrayLength(this.offset_);
            }
        }

        public NotificationSeverity this[int index]
        {
            get
            {
                if (this.protocolMinorVersion_ > this.data_.ProtocolMinorVersion)
                    throw new Exception("The array of enums cannot be obtained due to protocol version: NotificationSeverity");
                var offset = this.data_.GetArrayItemOffset(this.offset_, index);
                // Stored uint cast through int to NotificationSeverity.
                return (NotificationSeverity)(int)data_.GetUInt(offset);
            }
            set
            {
                // Silently ignored when the array is absent for the data's minor version.
                if (this.protocolMinorVersion_ > this.data_.ProtocolMinorVersion)
                    return;
                var offset = this.data_.GetArrayItemOffset(this.offset_, index);
                this.data_.SetUInt(offset, (uint)value);
            }
        }

        #endregion // Routine
    }

    /// <summary>
    /// Nullable variant of NotificationSeverityArray.
    /// </summary>
    public struct NotificationSeverityNullArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        #region Routine

        public NotificationSeverityNullArray(Core.MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            this.data_ = data;
            this.offset_ = offset;
            this.protocolMajorVersion_ = protocolMajorVersion;
            this.protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            if (this.protocolMinorVersion_ <= this.data_.ProtocolMinorVersion)
                this.data_.ResizeArray(this.offset_, length, 4);
        }

        public int Length
        {
            get
            {
                if (this.protocolMinorVersion_ > this.data_.ProtocolMinorVersion)
                    return 0;
                return this.data_.GetArrayLength(this.offset_);
            }
        }

        public NotificationSeverity? this[int index]
        {
            get
            {
                if (this.protocolMinorVersion_ > this.data_.ProtocolMinorVersion)
                    throw new Exception("The array of enums cannot be obtained due to protocol version: NotificationSeverity");
                var offset = this.data_.GetArrayItemOffset(this.offset_, index);
                var value = this.data_.GetUIntNull(offset);
                // Null comes back as null; otherwise the value is cast to NotificationSeverity.
                if (value != null)
                    return (NotificationSeverity)(int)value;
                else
                    return null;
            }
            set
            {
                if (this.protocolMinorVersion_ > this.data_.ProtocolMinorVersion)
                    return;
                var offset = this.data_.GetArrayItemOffset(this.offset_, index);
                // A non-null severity is stored as uint, null as null.
                if (value != null)
                    this.data_.SetUIntNull(offset, (uint)value);
                else
                    this.data_.SetUIntNull(offset, null);
            }
        }

        #endregion // Routine
    }

    // Notification
    public struct Notification
    {
        private MessageInfo info_;
        private MessageData data_;

        #region Common
        /// <summary>
        /// Notification converts only to Message; it has no Request or Response conversion.
        /// </summary>
        public static implicit operator Message(Notification message)
        {
            return new Message(message.Info, message.Data);
        }

        public Notification(int i)
        {
            this.info_ = SelveRel.Net.QuoteStore.Info.Notification;
            // Empty Notification built from the registered Notification descriptor.
            this.data_ = SelveRel.Net.QuoteStore.Info.Notification.CreateData();
        }

        public Notification(MessageInfo info, MessageData data)
        {
            // Throws unless info.Is matches Notification.
            if (!info.Is(SelveRel.Net.QuoteStore.Info.Notification))
                throw new Exception("Invalid message type cast operation");
            this.info_ = info;
            this.data_ = data;
        }
        #endregion // Common

        #region Fields
        /// <summary>
        /// Id
        /// </summary>
        public string Id
        {
            // Id is the first field, at offset 8.
            get { return this.data_.GetString(8);  }
             set { this.data_.SetString(8, value); }
        }

        /// <summary>
        /// Get length for string Id
        /// </summary>
        public int GetIdLength() { return this.data_.GetStringLength(8); }

        public void SetId(char[] value, int offset, int count) { this.data_.SetString(8, value, offset, count); }

        public void GetId(char[] value, int offset) { this.data_.GetString(8, value, offset); }

        public void ReadId(System.IO.Stream stream, int size) { this.data_.ReadString(8, stream, size); }

        public void WriteId(System.IO.Stream stream) { this.data_.WriteString(8, stream); }

        /// <summary>
        /// Type
        /// </summary>
        public NotificationType Type
        {
            // Type is a uint at offset 16, cast to NotificationType on read and back to uint on
            // write.
            get { return (NotificationType)data_.GetUInt(16);  }
             set { data_.SetUInt(16, (uint)value); }
        }

        /// <summary>
        /// Severity
        /// </summary>
        public NotificationSeverity Severity
        {
            // Severity is the uint right after Type, at offset 20.
            get { return (NotificationSeverity)data_.GetUInt(20);  }
             set { data_.SetUInt(20, (uint)value); }
        }

        /// <summary>
        /// Text
        /// </summary>
        public string Text
        {
            // Text at offset 24 may be null: the getter can return null and the setter accepts it.
            get { return this.data_.GetStringNull(24);  }
             set { this.data_.SetStringNull(24, value); }
        }

        /// <summary>
        /// Get length for string Text
        /// </summary>
        public int? GetTextLength() { return this.data_.GetStringNullLength(24); }

        public void SetText(char[] value, int offset, int count) { this.data_.SetString(24, value, offset, count); }

        public void GetText(char[] value, int offset) { this.data_.GetString(24, value, offset); }

        public void ReadText(System.IO.Stream stream, int size) { this.data_.ReadString(24, stream, size); }

        public void WriteText(System.IO.Stream stream) { this.data_.WriteString(24, stream); }
        #endregion // Fields

        #region Routine        
        public MessageInfo Info { get { return this.info_; } }
        
        public MessageData Data { get { return this.data_; } }

        /// <summary>
        /// Returns a Notification over data_.Clone() with the same Info.
        /// </summary>
        public Notification Clone()
        {
            MessageData data = this.data_.Clone();
            return new Notification(Info, data);
        }

        /// <summary>
        /// Resets data_ to the minimum size from Info.
        /// </summary>
        public void Reset()
        {
            this.data_.Reset(Info.MinSize);
        }

        public override string ToString()
        {
            return this.data_.ToString(Info);
        }
        #endregion // Routine
    }

    /// <summary>
    /// Array of HistoryType values at offset_; it follows the same minor-version rules as the other
    /// enum arrays.
    /// </summary>
    public struct HistoryTypeArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        #region Routine

        public HistoryTypeArray(Core.MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            this.data_ = data;
            this.offset_ = offset;
            this.protocolMajorVersion_ = protocolMajorVersion;
            this.protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            // Resizes with 4-byte items only when the data's minor version reaches the array's.
            if (this.protocolMinorVersion_ <= this.data_.ProtocolMinorVersion)
                this.data_.ResizeArray(this.offset_, length, 4);
        }

        public int Length
        {
            get
            {
                if (this.protocolMinorVersion_ > this.data_.ProtocolMinorVersion)
                    return 0;
                // Length is 0 for an absent array and otherwise comes from the data.
                return this.data_.GetArrayLength(this.offset_);
            }
        }

        public HistoryType this[int index]
        {
            get
            {
                // Reading from an absent array throws.
                if (this.protocolMinorVersion_ > this.data_.ProtocolMinorVersion)
                    throw new Exception("The array of enums cannot be obtained due to protocol version: HistoryType");
                var offset = this.data_.GetArrayItemOffset(this.offset_, index);
                // Stored uint cast through int to HistoryType.
                return (HistoryType)(int)data_.GetUInt(offset);
            }
            set
            {
                // Writes to an absent array are dropped.
                if (this.protocolMinorVersion_ > this.data_.ProtocolMinorVersion)
                    return;
                var offset = this.data_.GetArrayItemOffset(this.offset_, index);
                this.data_.SetUInt(offset, (uint)value);
            }
        }

        #endregion // Routine
    }

    /// <summary>
    /// Nullable variant of HistoryTypeArray, using the UIntNull accessors.
    /// </summary>
    public struct HistoryTypeNullArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        #region Routine

        public HistoryTypeNullArray(Core.MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            this.data_ = data;
            this.offset_ = offset;
            this.protocolMajorVersion_ = protocolMajorVersion;
            this.protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            if (this.protocolMinorVersion_ <= this.data_.ProtocolMinorVersion)
                this.data_.ResizeArray(this.offset_, length, 4);
        }

        public int Length
        {
            get
            {
                if (this.protocolMinorVersion_ > this.data_.ProtocolMinorVersion)
                    return 0;
                return this.data_.GetArrayLength(this.offset_);
            }
        }

        public HistoryType? this[int index]
        {
            get
            {
                if (this.protocolMinorVersion_ > this.data_.ProtocolMinorVersion)
                    throw new Exception("The array of enums cannot be obtained due to protocol version: HistoryType");
                var offset = this.data_.GetArrayItemOffset(this.offset_, index);
                // Reads a nullable uint; null stays null, any other value becomes a HistoryType.
                var value = this.data_.GetUIntNull(offset);
                if (value != null)
                    return (HistoryType)(int)value;
                else
                    return null;
            }
            set
            {
                if (this.protocolMinorVersion_ > this.data_.ProtocolMinorVersion)
                    return;
                var offset = this.data_.GetArrayItemOffset(this.offset_, index);
                // Stores a non-null value as uint, or null when value is null.
                if (value != null)
                    this.data_.SetUIntNull(offset, (uint)value);
                else
                    this.data_.SetUIntNull(offset, null);
            }
        }

        #endregion // Routine
    }
}
