/*
 * Gives typed access to bar-subscription and off-time-period messages held in a MessageData
 * buffer; each struct pairs the buffer with a byte offset and turns each property into a read or
 * write at a fixed position from it, keeping no field values of its own. The message structs
 * anchor at fixed offsets from 8 upward and hand out group and array views, and array views find
 * item positions through GetArrayItemOffset. The "Null" variants reach their data through a 4-byte
 * slot holding the group's offset, where 0 means no group is allocated. Array views, the Mode
 * field and the report's Errors array are gated on the buffer's protocol minor version. The
 * message structs check their MessageInfo when built from an existing buffer and convert
 * implicitly to Message and to Request or Response.
 */
using System;
using SelveRel.Net.Core;
using System.IO;

namespace SelveRel.Net.QuoteFeed
{
    #region Bar subscribe groups

    /// <summary>
    /// Indexes an enum array stored in data_; each element is a 4-byte unsigned value, which
    /// matches the item size passed to ResizeArray.
    /// </summary>
    public struct BarSubscriptionModeArray
    {
        /// <summary>
        /// protocolMinorVersion is the lowest buffer minor version at which the array exists; with
        /// the default 0 the gate passes for any non-negative buffer version.
        /// </summary>
        public BarSubscriptionModeArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        /// <summary>
        /// Does nothing when the buffer's minor version is below the array's required version, so
        /// writing to an older-protocol buffer raises no error and creates no array; 4 is the
        /// per-item byte size.
        /// </summary>
        public void Resize(int length)
        {
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
                data_.ResizeArray(offset_, length, 4);
        }

        /// <summary>
        /// Reports 0 instead of throwing when the array is absent for this protocol version, so a
        /// loop bounded by Length reads nothing on an older buffer.
        /// </summary>
        public int Length { get { return (protocolMinorVersion_ > data_.ProtocolMinorVersion) ? 0 : data_.GetArrayLength(offset_); } }

        public BarSubscriptionMode this[int index]
        {
            get
            {
                // Reading an absent array throws, whereas the setter below drops the write
                // silently; checking Length first keeps callers off this path.
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new Exception("The array of enums cannot be obtained due to protocol version: BarSubscriptionMode");

                int offset = data_.GetArrayItemOffset(offset_, index);

                // The stored uint is cast straight to the enum without checking that it names a
                // defined member.
                return (BarSubscriptionMode)data_.GetUInt(offset);
            }
            set
            {
                // Writes to an array that this protocol version lacks are discarded without an
                // error.
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    return;

                int offset = data_.GetArrayItemOffset(offset_, index);

                data_.SetUInt(offset, (uint)value);
            }
        }

        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;
    }

    /// <summary>
    /// Same layout and version gate as BarSubscriptionModeArray, but each 4-byte item may be null;
    /// reads and writes go through GetUIntNull and SetUIntNull, so MessageData decides how null is
    /// stored.
    /// </summary>
    public struct BarSubscriptionModeNullArray
    {
        public BarSubscriptionModeNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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

        public int Length { get { return (protocolMinorVersion_ > data_.ProtocolMinorVersion) ? 0 : data_.GetArrayLength(offset_); } }

        public BarSubscriptionMode? this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new Exception("The array of enums cannot be obtained due to protocol version: BarSubscriptionMode");

                int offset = data_.GetArrayItemOffset(offset_, index);

                var value = data_.GetUIntNull(offset);
                // A null from the buffer stays null; any other value is cast to the enum.
                return value.HasValue ? (BarSubscriptionMode?)value.Value : null;
            }
            set
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    return;

                int offset = data_.GetArrayItemOffset(offset_, index);

                // A null value is passed on as a null uint? so MessageData writes its null form
                // rather than a number.
                data_.SetUIntNull(offset, value.HasValue ? (uint)value.Value : (uint?)null);
            }
        }

        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;
    }

    /// <summary>
    /// One symbol entry laid out in 20 bytes from offset_: SymbolId at +0, the ParamSet array at +8
    /// and Mode at +16; 20 is the item size that the entry arrays pass to ResizeArray and NewGroup.
    /// </summary>
    public struct BarSubscriptionSymbolEntry
    {
        /// <summary>
        /// offset_ is the absolute position of the entry's first byte in data_, and every field
        /// offset below is added to it.
        /// </summary>
        public BarSubscriptionSymbolEntry(MessageData data, int offset)
        {
            data_ = data;
            offset_ = offset;
        }

        public string SymbolId
        {
            get { return data_.GetString(offset_); }
            set { data_.SetString(offset_, value); }
        }

        /// <summary>
        /// The length and char[] overloads work on caller buffers instead of string; GetSymbolId
        /// writes into value from the given offset, so size value from GetSymbolIdLength.
        /// </summary>
        public int GetSymbolIdLength() { return data_.GetStringLength(offset_); }

        public void SetSymbolId(char[] value, int offset, int count) { data_.SetString(offset_, value, offset, count); }

        public void GetSymbolId(char[] value, int offset) { data_.GetString(offset_, value, offset); }

        /// <summary>
        /// Read and Write move the string between data_ and a Stream; size is passed through
        /// unchanged to ReadString.
        /// </summary>
        public void ReadSymbolId(Stream stream, int size) { data_.ReadString(offset_, stream, size); }

        public void WriteSymbolId(Stream stream) { data_.WriteString(offset_, stream); }

        /// <summary>
        /// Returns a new view on each call that holds no data of its own, so repeated calls address
        /// the same bytes at offset_ + 8; no version arguments are passed, so the array is never
        /// gated.
        /// </summary>
        public BarParametersArray ParamSet { get { return new BarParametersArray(data_, offset_ + 8); } }
        public BarSubscriptionMode Mode
        {
            // Mode exists only from protocol minor version 35: on a buffer at version 34, for
            // example, the getter returns BarSubscriptionMode.Default without reading offset_ + 16
            // and the setter writes nothing.
            get { return (data_.ProtocolMinorVersion < 35) ? BarSubscriptionMode.Default : (BarSubscriptionMode)data_.GetUInt(offset_ + 16); }
            set
            {
                if (data_.ProtocolMinorVersion >= 35)
                    data_.SetUInt(offset_ + 16, (uint)value);
            }
        }

        private MessageData data_;
        private int offset_;
    }

    /// <summary>
    /// Nullable form of BarSubscriptionSymbolEntry: offset_ points at a 4-byte int slot holding the
    /// absolute offset of the entry's data, and 0 in that slot means no entry has been allocated.
    /// </summary>
    public struct BarSubscriptionSymbolEntryNull
    {
        public BarSubscriptionSymbolEntryNull(MessageData data, int offset)
        {
            data_ = data;
            offset_ = offset;
        }

        /// <summary>
        /// Only inspects the slot; check it before Value or any field accessor, since those throw
        /// when the slot is 0.
        /// </summary>
        public bool HasValue { get { return data_.GetInt(offset_) != 0; } }

        public BarSubscriptionSymbolEntry Value
        {
            get
            {
                // The returned plain entry is anchored at the resolved data offset, so it no
                // longer consults the slot afterwards.
                int dataOffset = GetDataOffset();

                return new BarSubscriptionSymbolEntry(data_, dataOffset);
            }
        }
        public string SymbolId
        {
            // Each accessor resolves the slot again through GetDataOffset, so an entry allocated
            // after this view was created is still reached.
            get { return data_.GetString(GetDataOffset()); }
            set { data_.SetString(GetDataOffset(), value); }
        }

        public int GetSymbolIdLength() { return data_.GetStringLength(GetDataOffset()); }

        public void SetSymbolId(char[] value, int offset, int count) { data_.SetString(GetDataOffset(), value, offset, count); }

        public void GetSymbolId(char[] value, int offset) { data_.GetString(GetDataOffset(), value, offset); }

        public void ReadSymbolId(Stream stream, int size) { data_.ReadString(GetDataOffset(), stream, size); }

        public void WriteSymbolId(Stream stream) { data_.WriteString(GetDataOffset(), stream); }

        public BarParametersArray ParamSet { get { return new BarParametersArray(data_, GetDataOffset() + 8); } }
        public BarSubscriptionMode Mode
        {
            // Same version-35 gate as BarSubscriptionSymbolEntry.Mode; because the version test
            // comes first, on older buffers neither getter nor setter calls GetDataOffset, so an
            // unallocated group returns Default instead of throwing.
            get { return (data_.ProtocolMinorVersion < 35) ? BarSubscriptionMode.Default : (BarSubscriptionMode)data_.GetUInt(GetDataOffset() + 16); }
            set
            {
                if (data_.ProtocolMinorVersion >= 35)
                    data_.SetUInt(GetDataOffset() + 16, (uint)value);
            }
        }

        /// <summary>
        /// Reads the slot at offset_ and returns it as the data offset; 0 is the unallocated marker
        /// and throws, so no accessor here ever resolves to position 0.
        /// </summary>
        private int GetDataOffset()
        {
            int offset = data_.GetInt(offset_);

            if (offset == 0)
                throw new Exception("Group is not allocated");

            return offset;
        }

        private MessageData data_;
        private int offset_;
    }

    /// <summary>
    /// Array of inline 20-byte symbol entries; each item is returned as a
    /// BarSubscriptionSymbolEntry view anchored at the item's offset.
    /// </summary>
    public struct BarSubscriptionSymbolEntryArray
    {
        public BarSubscriptionSymbolEntryArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            // 20 is the inline entry size: 8 bytes for SymbolId, 8 for ParamSet and 4 for Mode.
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
                data_.ResizeArray(offset_, length, 20);
        }

        public int Length { get { return (protocolMinorVersion_ > data_.ProtocolMinorVersion) ? 0 : data_.GetArrayLength(offset_); } }

        /// <summary>
        /// There is no setter; entries are changed through the returned view's properties, which
        /// write into data_ at the item's position.
        /// </summary>
        public BarSubscriptionSymbolEntry this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new Exception("The array of groups cannot be obtained due to protocol version: BarSubscriptionSymbolEntry");

                int offset = data_.GetArrayItemOffset(offset_, index);

                return new BarSubscriptionSymbolEntry(data_, offset);
            }
        }

        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;
    }

    /// <summary>
    /// Array of 4-byte slots, each 0 or the offset of a separately allocated 20-byte entry; Resize
    /// passes 4 because only the slots are stored in the array itself.
    /// </summary>
    public struct BarSubscriptionSymbolEntryNullArray
    {
        public BarSubscriptionSymbolEntryNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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

        public int Length { get { return (protocolMinorVersion_ > data_.ProtocolMinorVersion) ? 0 : data_.GetArrayLength(offset_); } }

        /// <summary>
        /// Allocates a 20-byte group for the slot at index through NewGroup and returns a plain
        /// view at the offset NewGroup returns, ready for its fields to be filled.
        /// </summary>
        public BarSubscriptionSymbolEntry New(int index)
        {
            int offset = data_.GetArrayItemOffset(offset_, index);
            int dataOffset = data_.NewGroup(offset, 20);

            return new BarSubscriptionSymbolEntry(data_, dataOffset);
        }

        /// <summary>
        /// Returns the nullable view, which reads the slot only when a member is used; check
        /// HasValue before reading fields of a slot that may not have been filled by New.
        /// </summary>
        public BarSubscriptionSymbolEntryNull this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new Exception("The array of groups cannot be obtained due to protocol version: BarSubscriptionSymbolEntry");

                int offset = data_.GetArrayItemOffset(offset_, index);

                return new BarSubscriptionSymbolEntryNull(data_, offset);
            }
        }

        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;
    }

    #endregion

    #region Bar subscribe messages

    /// <summary>
    /// Subscribe request with an Id string at offset 8 and an array of symbol entries at offset 16;
    /// the accessors never touch bytes below offset 8.
    /// </summary>
    public struct BarSubscribeRequest
    {
        #region Predefined

        /// <summary>
        /// The conversions pass the same Info and Data to the general Request or Message types, so
        /// this message can be handed to code that takes those forms.
        /// </summary>
        public static implicit operator Request(BarSubscribeRequest message) { return new Request(message.Info, message.Data); }

        public static implicit operator Message(BarSubscribeRequest message) { return new Message(message.Info, message.Data); }

        /// <summary>
        /// The int argument is not read; this constructor takes the BarSubscribeRequest info and a
        /// new buffer from its CreateData.
        /// </summary>
        public BarSubscribeRequest(int i) { info_ = global::SelveRel.Net.QuoteFeed.Info.BarSubscribeRequest; data_ = global::SelveRel.Net.QuoteFeed.Info.BarSubscribeRequest.CreateData(); }

        /// <summary>
        /// Wraps an existing buffer, such as a received message; info must satisfy
        /// Is(BarSubscribeRequest) or an exception is thrown, so the typed accessors are never
        /// paired with another message type.
        /// </summary>
        public BarSubscribeRequest(MessageInfo info, MessageData data)
        {
            if (!info.Is(global::SelveRel.Net.QuoteFeed.Info.BarSubscribeRequest))
                throw new Exception("Invalid message type cast operation");

            info_ = info;
            data_ = data;
        }

        #endregion

        #region Accessors

        public string Id
        {
            get { return data_.GetString(8); }
            set { data_.SetString(8, value); }
        }

        public int GetIdLength() { return data_.GetStringLength(8); }

        public void SetId(char[] value, int offset, int count) { data_.SetString(8, value, offset, count); }

        public void GetId(char[] value, int offset) { data_.GetString(8, value, offset); }

        public void ReadId(Stream stream, int size) { data_.ReadString(8, stream, size); }

        public void WriteId(Stream stream) { data_.WriteString(8, stream); }
        /// <summary>
        /// Built without version arguments, so the entries array is present at any buffer version.
        /// </summary>
        public BarSubscriptionSymbolEntryArray Entries { get { return new BarSubscriptionSymbolEntryArray(data_, 16); } }

        #endregion

        #region Base

        public MessageInfo Info { get { return info_; } }

        public MessageData Data { get { return data_; } }

        /// <summary>
        /// Copies the buffer through data_.Clone and wraps the copy with the same info_, passing
        /// again through the type check in the two-argument constructor.
        /// </summary>
        public BarSubscribeRequest Clone()
        {
            MessageData dataClone = data_.Clone();

            return new BarSubscribeRequest(info_, dataClone);
        }

        /// <summary>
        /// Resets the buffer to info_.MinSize, the minimum size declared by this message type.
        /// </summary>
        public void Reset() { data_.Reset(info_.MinSize); }

        /// <summary>
        /// Formatting is done by the buffer, which is given info_ along with its data.
        /// </summary>
        public override string ToString() { return data_.ToString(info_); }

        #endregion

        #region Implementation

        private MessageInfo info_;
        private MessageData data_;

        #endregion
    }

    /// <summary>
    /// Unsubscribe request with an Id at offset 8 and a string array of symbol ids at offset 16; it
    /// follows the same construction, conversion and Clone rules as BarSubscribeRequest.
    /// </summary>
    public struct BarUnsubscribeRequest
    {
        #region Predefined

        public static implicit operator Request(BarUnsubscribeRequest message) { return new Request(message.Info, message.Data); }

        public static implicit operator Message(BarUnsubscribeRequest message) { return new Message(message.Info, message.Data); }

        public BarUnsubscribeRequest(int i) { info_ = global::SelveRel.Net.QuoteFeed.Info.BarUnsubscribeRequest; data_ = global::SelveRel.Net.QuoteFeed.Info.BarUnsubscribeRequest.CreateData(); }

        public BarUnsubscribeRequest(MessageInfo info, MessageData data)
        {
            if (!info.Is(global::SelveRel.Net.QuoteFeed.Info.BarUnsubscribeRequest))
                throw new Exception("Invalid message type cast operation");

            info_ = info;
            data_ = data;
        }

        #endregion

        #region Accessors

        public string Id
        {
            get { return data_.GetString(8); }
            set { data_.SetString(8, value); }
        }

        public int GetIdLength() { return data_.GetStringLength(8); }

        public void SetId(char[] value, int offset, int count) { data_.SetString(8, value, offset, count); }

        public void GetId(char[] value, int offset) { data_.GetString(8, value, offset); }

        public void ReadId(Stream stream, int size) { data_.ReadString(8, stream, size); }

        public void WriteId(Stream stream) { data_.WriteString(8, stream); }
        /// <summary>
        /// Ungated string array view anchored at offset 16, created anew on each call.
        /// </summary>
        public StringArray SymbolIds { get { return new StringArray(data_, 16); } }

        #endregion

        #region Base

        public MessageInfo Info { get { return info_; } }

        public MessageData Data { get { return data_; } }

        public BarUnsubscribeRequest Clone()
        {
            MessageData dataClone = data_.Clone();

            return new BarUnsubscribeRequest(info_, dataClone);
        }

        public void Reset() { data_.Reset(info_.MinSize); }

        public override string ToString() { return data_.ToString(info_); }

        #endregion

        #region Implementation

        private MessageInfo info_;
        private MessageData data_;

        #endregion
    }

    /// <summary>
    /// Reply to a subscribe request: RequestId at offset 8, a snapshot array at 16 and an errors
    /// array at 24.
    /// </summary>
    public struct BarSubscribeReport
    {
        #region Predefined

        public static implicit operator Response(BarSubscribeReport message) { return new Response(message.Info, message.Data); }

        public static implicit operator Message(BarSubscribeReport message) { return new Message(message.Info, message.Data); }

        public BarSubscribeReport(int i) { info_ = global::SelveRel.Net.QuoteFeed.Info.BarSubscribeReport; data_ = global::SelveRel.Net.QuoteFeed.Info.BarSubscribeReport.CreateData(); }

        public BarSubscribeReport(MessageInfo info, MessageData data)
        {
            if (!info.Is(global::SelveRel.Net.QuoteFeed.Info.BarSubscribeReport))
                throw new Exception("Invalid message type cast operation");

            info_ = info;
            data_ = data;
        }

        #endregion

        #region Accessors

        public string RequestId
        {
            get { return data_.GetString(8); }
            set { data_.SetString(8, value); }
        }

        public int GetRequestIdLength() { return data_.GetStringLength(8); }

        public void SetRequestId(char[] value, int offset, int count) { data_.SetString(8, value, offset, count); }

        public void GetRequestId(char[] value, int offset) { data_.GetString(8, value, offset); }

        public void ReadRequestId(Stream stream, int size) { data_.ReadString(8, stream, size); }

        public void WriteRequestId(Stream stream) { data_.WriteString(8, stream); }
        public BarSymbolEntryArray Snapshot { get { return new BarSymbolEntryArray(data_, 16); } }
        /// <summary>
        /// Errors exist only from protocol minor version 23: below that the view is built requiring
        /// major 4 and minor 23, so a version gate like the one in this file's array views treats
        /// the errors as absent; at 23 or later the view gets the default, ungated arguments.
        /// </summary>
        public SubscriptionErrorGroupArray Errors { get { return (data_.ProtocolMinorVersion < 23) ? new SubscriptionErrorGroupArray(data_, 24, 4, 23) : new SubscriptionErrorGroupArray(data_, 24); } }

        #endregion

        #region Base

        public MessageInfo Info { get { return info_; } }

        public MessageData Data { get { return data_; } }

        public BarSubscribeReport Clone()
        {
            MessageData dataClone = data_.Clone();

            return new BarSubscribeReport(info_, dataClone);
        }

        public void Reset() { data_.Reset(info_.MinSize); }

        public override string ToString() { return data_.ToString(info_); }

        #endregion

        #region Implementation

        private MessageInfo info_;
        private MessageData data_;

        #endregion
    }

    /// <summary>
    /// Update message holding a single BarSymbolEntry at offset 8; it converts only to Message, not
    /// to Request or Response.
    /// </summary>
    public struct BarUpdate
    {
        #region Predefined

        public static implicit operator Message(BarUpdate message) { return new Message(message.Info, message.Data); }

        public BarUpdate(int i) { info_ = global::SelveRel.Net.QuoteFeed.Info.BarUpdate; data_ = global::SelveRel.Net.QuoteFeed.Info.BarUpdate.CreateData(); }

        public BarUpdate(MessageInfo info, MessageData data)
        {
            if (!info.Is(global::SelveRel.Net.QuoteFeed.Info.BarUpdate))
                throw new Exception("Invalid message type cast operation");

            info_ = info;
            data_ = data;
        }

        #endregion

        #region Accessors

        /// <summary>
        /// Returns a fresh view on each call, anchored at the fixed offset 8.
        /// </summary>
        public BarSymbolEntry Update { get { return new BarSymbolEntry(data_, 8); } }

        #endregion

        #region Base

        public MessageInfo Info { get { return info_; } }

        public MessageData Data { get { return data_; } }

        public BarUpdate Clone()
        {
            MessageData dataClone = data_.Clone();

            return new BarUpdate(info_, dataClone);
        }

        public void Reset() { data_.Reset(info_.MinSize); }

        public override string ToString() { return data_.ToString(info_); }

        #endregion

        #region Implementation

        private MessageInfo info_;
        private MessageData data_;

        #endregion
    }

    /// <summary>
    /// Unsubscribe reply that carries only the RequestId string at offset 8.
    /// </summary>
    public struct BarUnsubscribeReport
    {
        #region Predefined

        public static implicit operator Response(BarUnsubscribeReport message) { return new Response(message.Info, message.Data); }

        public static implicit operator Message(BarUnsubscribeReport message) { return new Message(message.Info, message.Data); }

        public BarUnsubscribeReport(int i) { info_ = global::SelveRel.Net.QuoteFeed.Info.BarUnsubscribeReport; data_ = global::SelveRel.Net.QuoteFeed.Info.BarUnsubscribeReport.CreateData(); }

        public BarUnsubscribeReport(MessageInfo info, MessageData data)
        {
            if (!info.Is(global::SelveRel.Net.QuoteFeed.Info.BarUnsubscribeReport))
                throw new Exception("Invalid message type cast operation");

            info_ = info;
            data_ = data;
        }

        #endregion

        #region Accessors

        public string RequestId
        {
            get { return data_.GetString(8); }
            set { data_.SetString(8, value); }
        }

        public int GetRequestIdLength() { return data_.GetStringLength(8); }

        public void SetRequestId(char[] value, int offset, int count) { data_.SetString(8, value, offset, count); }

        public void GetRequestId(char[] value, int offset) { data_.GetString(8, value, offset); }

        public void ReadRequestId(Stream stream, int size) { data_.ReadString(8, stream, size); }

        public void WriteRequestId(Stream stream) { data_.WriteString(8, stream); }

        #endregion

        #region Base

        public MessageInfo Info { get { return info_; } }

        public MessageData Data { get { return data_; } }

        public BarUnsubscribeReport Clone()
        {
            MessageData dataClone = data_.Clone();

            return new BarUnsubscribeReport(info_, dataClone);
        }

        public void Reset() { data_.Reset(info_.MinSize); }

        public override string ToString() { return data_.ToString(info_); }

        #endregion

        #region Implementation

        private MessageInfo info_;
        private MessageData data_;

        #endregion
    }

    #endregion

    /// <summary>
    /// Off-time period list request: Id at offset 8, a string array of status group ids at 16 and
    /// the To time at 24.
    /// </summary>
    public struct OffTimePeriodListRequest
    {
        #region Predefined

        public static implicit operator Request(OffTimePeriodListRequest message) { return new Request(message.Info, message.Data); }

        public static implicit operator Message(OffTimePeriodListRequest message) { return new Message(message.Info, message.Data); }

        public OffTimePeriodListRequest(int i) { info_ = global::SelveRel.Net.QuoteFeed.Info.OffTimePeriodListRequest; data_ = global::SelveRel.Net.QuoteFeed.Info.OffTimePeriodListRequest.CreateData(); }

        public OffTimePeriodListRequest(MessageInfo info, MessageData data)
        {
            if (!info.Is(global::SelveRel.Net.QuoteFeed.Info.OffTimePeriodListRequest))
                throw new Exception("Invalid message type cast operation");

            info_ = info;
            data_ = data;
        }

        #endregion

        #region Accessors

        public string Id
        {
            get { return data_.GetString(8); }
            set { data_.SetString(8, value); }
        }

        public int GetIdLength() { return data_.GetStringLength(8); }

        public void SetId(char[] value, int offset, int count) { data_.SetString(8, value, offset, count); }

        public void GetId(char[] value, int offset) { data_.GetString(8, value, offset); }

        public void ReadId(Stream stream, int size) { data_.ReadString(8, stream, size); }

        public void WriteId(Stream stream) { data_.WriteString(8, stream); }
        public StringArray StatusGroupIds { get { return new StringArray(data_, 16); } }
        /// <summary>
        /// Stored at offset 24, directly after the 8 bytes the StatusGroupIds array field takes;
        /// conversion to and from DateTime is done by data_.
        /// </summary>
        public DateTime To
        {
            get { return data_.GetDateTime(24); }
            set { data_.SetDateTime(24, value); }
        }

        #endregion

        #region Base

        public MessageInfo Info { get { return info_; } }

        public MessageData Data { get { return data_; } }

        public OffTimePeriodListRequest Clone()
        {
            MessageData dataClone = data_.Clone();

            return new OffTimePeriodListRequest(info_, dataClone);
        }

        public void Reset() { data_.Reset(info_.MinSize); }

        public override string ToString() { return data_.ToString(info_); }

        #endregion

        #region Implementation

        private MessageInfo info_;
        private MessageData data_;

        #endregion
    }

    /// <summary>
    /// Off-time period laid out in 20 bytes: StartTime at +0, EndTime at +8 and DisabledFeatures as
    /// a 4-byte uint at +16; nothing here ties EndTime to StartTime.
    /// </summary>
    public struct OffTimePeriodEntry
    {
        public OffTimePeriodEntry(MessageData data, int offset)
        {
            data_ = data;
            offset_ = offset;
        }

        public DateTime StartTime
        {
            get { return data_.GetDateTime(offset_); }
            set { data_.SetDateTime(offset_, value); }
        }
        public DateTime EndTime
        {
            get { return data_.GetDateTime(offset_ + 8); }
            set { data_.SetDateTime(offset_ + 8, value); }
        }
        public OffTimeDisabledFeatures DisabledFeatures
        {
            // The uint is cast to OffTimeDisabledFeatures as read, so whatever value the buffer
            // holds is returned unchanged.
            get { return (OffTimeDisabledFeatures)data_.GetUInt(offset_ + 16); }
            set { data_.SetUInt(offset_ + 16, (uint)value); }
        }

        private MessageData data_;
        private int offset_;
    }

    /// <summary>
    /// Nullable period: a 4-byte slot at offset_ holds the period's data offset, 0 meaning none;
    /// each field accessor re-reads the slot and throws when it is 0.
    /// </summary>
    public struct OffTimePeriodEntryNull
    {
        public OffTimePeriodEntryNull(MessageData data, int offset)
        {
            data_ = data;
            offset_ = offset;
        }

        public bool HasValue { get { return data_.GetInt(offset_) != 0; } }

        public OffTimePeriodEntry Value
        {
            get
            {
                int dataOffset = GetDataOffset();

                return new OffTimePeriodEntry(data_, dataOffset);
            }
        }
        public DateTime StartTime
        {
            get { return data_.GetDateTime(GetDataOffset()); }
            set { data_.SetDateTime(GetDataOffset(), value); }
        }
        public DateTime EndTime
        {
            get { return data_.GetDateTime(GetDataOffset() + 8); }
            set { data_.SetDateTime(GetDataOffset() + 8, value); }
        }
        public OffTimeDisabledFeatures DisabledFeatures
        {
            get { return (OffTimeDisabledFeatures)data_.GetUInt(GetDataOffset() + 16); }
            set { data_.SetUInt(GetDataOffset() + 16, (uint)value); }
        }

        /// <summary>
        /// Because 0 marks an empty slot, a group placed at offset 0 could not be reached through
        /// this view.
        /// </summary>
        private int GetDataOffset()
        {
            int offset = data_.GetInt(offset_);

            if (offset == 0)
                throw new Exception("Group is not allocated");

            return offset;
        }

        private MessageData data_;
        private int offset_;
    }

    /// <summary>
    /// Inline array of 20-byte periods with the same minor-version gate as the other array views;
    /// the default version 0 leaves it ungated.
    /// </summary>
    public struct OffTimePeriodEntryArray
    {
        public OffTimePeriodEntryArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            // 20 is the inline period size: 8 bytes for StartTime, 8 for EndTime and 4 for
            // DisabledFeatures.
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
                data_.ResizeArray(offset_, length, 20);
        }

        public int Length { get { return (protocolMinorVersion_ > data_.ProtocolMinorVersion) ? 0 : data_.GetArrayLength(offset_); } }

        public OffTimePeriodEntry this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new Exception("The array of groups cannot be obtained due to protocol version: OffTimePeriodEntry");

                int offset = data_.GetArrayItemOffset(offset_, index);

                return new OffTimePeriodEntry(data_, offset);
            }
        }

        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;
    }

    /// <summary>
    /// Array of 4-byte slots that point at separately allocated 20-byte periods; Resize sets the
    /// number of slots and New allocates the period for one slot.
    /// </summary>
    public struct OffTimePeriodEntryNullArray
    {
        public OffTimePeriodEntryNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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

        public int Length { get { return (protocolMinorVersion_ > data_.ProtocolMinorVersion) ? 0 : data_.GetArrayLength(offset_); } }

        /// <summary>
        /// Allocates 20 bytes through NewGroup for the slot's period and returns a plain view at
        /// the returned offset so its fields can be filled.
        /// </summary>
        public OffTimePeriodEntry New(int index)
        {
            int offset = data_.GetArrayItemOffset(offset_, index);
            int dataOffset = data_.NewGroup(offset, 20);

            return new OffTimePeriodEntry(data_, dataOffset);
        }

        public OffTimePeriodEntryNull this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new Exception("The array of groups cannot be obtained due to protocol version: OffTimePeriodEntry");

                int offset = data_.GetArrayItemOffset(offset_, index);

                return new OffTimePeriodEntryNull(data_, offset);
            }
        }

        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;
    }

    /// <summary>
    /// Status group with its off-time periods: the StatusGroupId string at +0 and a period array at
    /// +8, 16 bytes inline.
    /// </summary>
    public struct OffTimePeriodListInfo
    {
        public OffTimePeriodListInfo(MessageData data, int offset)
        {
            data_ = data;
            offset_ = offset;
        }

        public string StatusGroupId
        {
            get { return data_.GetString(offset_); }
            set { data_.SetString(offset_, value); }
        }

        public int GetStatusGroupIdLength() { return data_.GetStringLength(offset_); }

        public void SetStatusGroupId(char[] value, int offset, int count) { data_.SetString(offset_, value, offset, count); }

        public void GetStatusGroupId(char[] value, int offset) { data_.GetString(offset_, value, offset); }

        public void ReadStatusGroupId(Stream stream, int size) { data_.ReadString(offset_, stream, size); }

        public void WriteStatusGroupId(Stream stream) { data_.WriteString(offset_, stream); }

        /// <summary>
        /// The nested array offset is relative to this group, so within an array each item's
        /// Periods lives inside that item's 16 bytes.
        /// </summary>
        public OffTimePeriodEntryArray Periods { get { return new OffTimePeriodEntryArray(data_, offset_ + 8); } }

        private MessageData data_;
        private int offset_;
    }

    /// <summary>
    /// Nullable list info reached through a 4-byte slot, with the same empty-slot and exception
    /// rules as OffTimePeriodEntryNull.
    /// </summary>
    public struct OffTimePeriodListInfoNull
    {
        public OffTimePeriodListInfoNull(MessageData data, int offset)
        {
            data_ = data;
            offset_ = offset;
        }

        public bool HasValue { get { return data_.GetInt(offset_) != 0; } }

        public OffTimePeriodListInfo Value
        {
            get
            {
                int dataOffset = GetDataOffset();

                return new OffTimePeriodListInfo(data_, dataOffset);
            }
        }
        public string StatusGroupId
        {
            get { return data_.GetString(GetDataOffset()); }
            set { data_.SetString(GetDataOffset(), value); }
        }

        public int GetStatusGroupIdLength() { return data_.GetStringLength(GetDataOffset()); }

        public void SetStatusGroupId(char[] value, int offset, int count) { data_.SetString(GetDataOffset(), value, offset, count); }

        public void GetStatusGroupId(char[] value, int offset) { data_.GetString(GetDataOffset(), value, offset); }

        public void ReadStatusGroupId(Stream stream, int size) { data_.ReadString(GetDataOffset(), stream, size); }

        public void WriteStatusGroupId(Stream stream) { data_.WriteString(GetDataOffset(), stream); }
        /// <summary>
        /// The period array is addressed at the resolved data offset plus 8, and throws when the
        /// slot is empty.
        /// </summary>
        public OffTimePeriodEntryArray Periods { get { return new OffTimePeriodEntryArray(data_, GetDataOffset() + 8); } }

        private int GetDataOffset()
        {
            int offset = data_.GetInt(offset_);

            if (offset == 0)
                throw new Exception("Group is not allocated");

            return offset;
        }

        private MessageData data_;
        private int offset_;
    }

    /// <summary>
    /// Inline array of 16-byte list infos: 8 bytes for the status group string and 8 for the period
    /// array.
    /// </summary>
    public struct OffTimePeriodListInfoArray
    {
        public OffTimePeriodListInfoArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            // 16 must match the OffTimePeriodListInfo layout, where Periods sits at +8.
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
                data_.ResizeArray(offset_, length, 16);
        }

        public int Length { get { return (protocolMinorVersion_ > data_.ProtocolMinorVersion) ? 0 : data_.GetArrayLength(offset_); } }

        /// <summary>
        /// Returns a view at the item's offset; the nested Periods of item i is addressed inside
        /// that item, so resizing this array may change where those periods are found.
        /// </summary>
        public OffTimePeriodListInfo this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new Exception("The array of groups cannot be obtained due to protocol version: OffTimePeriodListInfo");

                int offset = data_.GetArrayItemOffset(offset_, index);

                return new OffTimePeriodListInfo(data_, offset);
            }
        }

        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;
    }
}
