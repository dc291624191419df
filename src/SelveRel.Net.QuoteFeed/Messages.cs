/*
 * Typed wrappers over quote feed message buffers: each message struct pairs a MessageInfo
 * descriptor with a MessageData buffer and reads or writes its fields at fixed byte offsets. The
 * array and group structs hold no values of their own; each is a buffer plus an offset, built
 * fresh on every property access, so all edits land in the parent message's data. Array types
 * carry the protocol minor version in which their field appeared and compare it with
 * data_.ProtocolMinorVersion to hide the field from older buffers. A generic Message becomes a
 * typed one through the (info, data) constructor, and typed ones convert back implicitly.
 */
using System;
using System.IO;
using SelveRel.Net.Core;

// MarketDataSubscribeRequest
// Client -> Server
// Request for market data subscription.

namespace SelveRel.Net.QuoteFeed
{
	/// <summary>
	/// Fields sit at fixed offsets in data_: Id at 8, the symbol entry array at 16 and the nullable
	/// FrequencyPriority at 24, each 8 bytes apart; no accessor here touches bytes 0 to 7.
	/// </summary>
	public struct MarketDataSubscribeRequest
	{
		/// <summary>
		/// info_ is the descriptor checked by the constructor and used by Reset and ToString; data_
		/// is the buffer that every accessor reads and writes.
		/// </summary>
		private MessageInfo info_;
		private MessageData data_;

		/// <summary>
		/// Converts to Request by rewrapping the same info and data; the report types convert to
		/// Response instead, and LoginReport and MarketDataUpdateCompressedBlock convert only to
		/// Message.
		/// </summary>
		public static implicit operator Request(MarketDataSubscribeRequest message)
		{
			return new Request(message.Info, message.Data);
		}

		public static implicit operator Message(MarketDataSubscribeRequest message)
		{
			return new Message(message.Info, message.Data);
		}

        /// <summary>
        /// The int argument is ignored; this overload is the one that builds a fresh buffer from
        /// the descriptor's CreateData, whereas a parameterless new MarketDataSubscribeRequest()
        /// leaves info_ and data_ at their defaults, so use this one when building a message from
        /// scratch.
        /// </summary>
        public MarketDataSubscribeRequest(int i)
        {
            info_ = SelveRel.Net.QuoteFeed.Info.MarketDataSubscribeRequest;
            data_ = SelveRel.Net.QuoteFeed.Info.MarketDataSubscribeRequest.CreateData();
        }

		/// <summary>
		/// Wraps an existing buffer. The descriptor check runs before any field is assigned and
		/// throws a plain Exception when info.Is rejects this message's descriptor, so a mismatched
		/// buffer is never reached through the typed accessors.
		/// </summary>
		public MarketDataSubscribeRequest(MessageInfo info, MessageData data)
		{
			if (!info.Is(SelveRel.Net.QuoteFeed.Info.MarketDataSubscribeRequest))
				throw new Exception("Invalid message type cast operation");

			info_ = info;
			data_ = data;
		}

        /// <summary>
        /// The property and the five methods below all address the string field at offset 8; the
        /// char[] and Stream forms are alternatives to the string property for the same stored
        /// value, and ReadId hands its size argument straight to data_.ReadString.
        /// </summary>
        public string Id { get { return data_.GetString(8); } set { data_.SetString(8, value); } }
        public int GetIdLength() { return data_.GetStringLength(8); }
        public void SetId(char[] value, int offset, int count) { data_.SetString(8, value, offset, count); }
        public void GetId(char[] value, int offset) { data_.GetString(8, value, offset); }
        public void ReadId(Stream stream, int size) { data_.ReadString(8, stream, size); }
        public void WriteId(Stream stream) { data_.WriteString(8, stream); }

        /// <summary>
        /// Each get builds a new cursor over the array header at 16 with no version gating;
        /// resizing or editing through it changes data_ directly, and nothing is cached between
        /// calls.
        /// </summary>
        public MarketDataSymbolEntryArray SymbolEntries { get { return new MarketDataSymbolEntryArray(data_, 16); } }

        /// <summary>
        /// Nullable int at offset 24; null is passed to and returned from data_'s IntNull accessors
        /// unchanged by this wrapper.
        /// </summary>
        public int? FrequencyPriority { get { return data_.GetIntNull(24); } set { data_.SetIntNull(24, value); } }

		// Message Members

		public MessageInfo Info
		{
			get { return info_; }
		}

		public MessageData Data
		{
			get { return data_; }
		}

        /// <summary>
        /// Pairs the same descriptor with the buffer returned by data_.Clone() and goes through the
        /// checking constructor again.
        /// </summary>
        public MarketDataSubscribeRequest Clone()
		{
			var data = data_.Clone();

			return new MarketDataSubscribeRequest(info_, data);
		}

        /// <summary>
        /// Hands info_.MinSize to data_, so the size the buffer is reset to comes from this message
        /// type's descriptor.
        /// </summary>
        public void Reset()
        {
            data_.Reset(info_.MinSize);
        }

        /// <summary>
        /// Formatting is done by data_.ToString with the descriptor passed in.
        /// </summary>
        public override string ToString() { return data_.ToString(info_); }
	}
}

// MarketDataSubscribeReport
// Server -> Client
// Response with snapshots to client request.

namespace SelveRel.Net.QuoteFeed
{
	/// <summary>
	/// Array of 4-byte unsigned enum values. protocolMinorVersion_ is the minor version in which
	/// the field first appears, and the default 0 keeps the array always visible. When the buffer's
	/// ProtocolMinorVersion is lower, Length reports 0, Resize and the setter do nothing and the
	/// getter throws. Example: built with minor 23 over a buffer at minor 22, Resize(3) is skipped,
	/// Length is 0 and this[0] throws; over a buffer at 23 or above, every call reaches data_.
	/// </summary>
	public struct SubscriptionErrorCodesArray
	{
		private MessageData data_;
		private int offset_;
		private int protocolMajorVersion_;
		private int protocolMinorVersion_;

        /// <summary>
        /// Both version arguments default to 0; only the minor one is compared anywhere in this
        /// struct.
        /// </summary>
        public SubscriptionErrorCodesArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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
		/// GetArrayItemOffset turns the header offset and index into the element's position; the
		/// stored uint is cast straight to the enum, so a code with no named member comes back as
		/// an unnamed enum value rather than failing.
		/// </summary>
		public SubscriptionErrorCodes this[int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception("The array of enums cannot be obtained due to protocol version: SubscriptionErrorCodes");
				int offset = data_.GetArrayItemOffset(offset_, index);
				return (SubscriptionErrorCodes)data_.GetUInt(offset);
			}
			set
			{
				// The setter discards the value without error when the field is hidden, whereas
				// the getter throws; a caller that must know whether a write landed should check
				// the buffer's ProtocolMinorVersion first.
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					return;
				int offset = data_.GetArrayItemOffset(offset_, index);
				data_.SetUInt(offset, (uint)value);
			}
		}
	}

	/// <summary>
	/// Same layout and version gating as SubscriptionErrorCodesArray, but each element goes through
	/// data_'s UIntNull accessors, so an element can be assigned null and read back as null.
	/// </summary>
	public struct SubscriptionErrorCodesNullArray
	{
		private MessageData data_;
		private int offset_;
		private int protocolMajorVersion_;
		private int protocolMinorVersion_;

		public SubscriptionErrorCodesNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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

		public SubscriptionErrorCodes? this[int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception("The array of enums cannot be obtained due to protocol version: SubscriptionErrorCodes");
				int offset = data_.GetArrayItemOffset(offset_, index);
				// A missing element comes back as a null enum; a present one is cast with no range
				// check.
				uint? value = data_.GetUIntNull(offset);
				return value.HasValue ? (SubscriptionErrorCodes?)value.Value : null;
			}
			set
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					return;
				int offset = data_.GetArrayItemOffset(offset_, index);
				data_.SetUIntNull(offset, value.HasValue ? (uint?)value.Value : null);
			}
		}
	}

	/// <summary>
	/// Group stored inline at offset_: ErrorCode as a 4-byte unsigned value at +0 and the
	/// InvalidItems string array header at +4. The arrays that hold this group inline use an
	/// element size of 12 for it.
	/// </summary>
	public struct SubscriptionErrorGroup
	{
		private MessageData data_;
		private int offset_;

        public SubscriptionErrorGroup(MessageData data, int offset)
		{
			data_ = data;
			offset_ = offset;
		}

        public SubscriptionErrorCodes ErrorCode { get { return (SubscriptionErrorCodes)data_.GetUInt(offset_); } set { data_.SetUInt(offset_, (uint)value); } }

        public StringArray InvalidItems { get { return new StringArray(data_, offset_ + 4); } }
	}

	/// <summary>
	/// View over a 4-byte slot at offset_ that stores the offset of a separately allocated group,
	/// with 0 meaning not allocated. HasValue tests that slot; Value, ErrorCode and InvalidItems
	/// all resolve it through GetDataOffset and throw when it is 0, so check HasValue first or
	/// create the group through SubscriptionErrorGroupNullArray.New. Example: if the slot holds
	/// 120, ErrorCode reads the uint at 120 and InvalidItems starts at 124.
	/// </summary>
	public struct SubscriptionErrorGroupNull
	{
		private MessageData data_;
		private int offset_;

        public SubscriptionErrorGroupNull(MessageData data, int offset)
		{
			data_ = data;
			offset_ = offset;
		}

		public bool HasValue { get { return data_.GetInt(offset_) != 0; } }

        public SubscriptionErrorGroup Value { get { return new SubscriptionErrorGroup(data_, GetDataOffset()); } }

        public SubscriptionErrorCodes ErrorCode { get { return (SubscriptionErrorCodes)data_.GetUInt(GetDataOffset()); } set { data_.SetUInt(GetDataOffset(), (uint)value); } }

        public StringArray InvalidItems { get { return new StringArray(data_, GetDataOffset() + 4); } }

		/// <summary>
		/// Rereads the slot on every call rather than caching it, so a group allocated after this
		/// view was created is picked up.
		/// </summary>
		int GetDataOffset()
		{
			var offset = data_.GetInt(offset_);
			if (offset == 0)
				throw new Exception("Group is not allocated");
			return offset;
		}
	}

	/// <summary>
	/// Groups stored inline, 12 bytes per element as passed to ResizeArray. The indexer returns a
	/// view and has no setter, so change an element through the returned SubscriptionErrorGroup.
	/// Version gating follows the same rules as the enum arrays.
	/// </summary>
	public struct SubscriptionErrorGroupArray
	{
		private MessageData data_;
		private int offset_;
		private int protocolMajorVersion_;
		private int protocolMinorVersion_;

        public SubscriptionErrorGroupArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
		{
			data_ = data;
			offset_ = offset;
			protocolMajorVersion_ = protocolMajorVersion;
			protocolMinorVersion_ = protocolMinorVersion;
		}

		public void Resize(int length)
		{
			if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
				data_.ResizeArray(offset_, length, 12);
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

        public SubscriptionErrorGroup this[int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception("The array of groups cannot be obtained due to protocol version: SubscriptionErrorGroup");
				int offset = data_.GetArrayItemOffset(offset_, index);
                return new SubscriptionErrorGroup(data_, offset);
			}
		}
	}

	/// <summary>
	/// Each element is a 4-byte slot holding a group offset, which is why Resize passes 4 rather
	/// than the 12-byte group size; the groups themselves are allocated one by one through New.
	/// </summary>
	public struct SubscriptionErrorGroupNullArray
	{
		private MessageData data_;
		private int offset_;
		private int protocolMajorVersion_;
		private int protocolMinorVersion_;

        public SubscriptionErrorGroupNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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
        /// Resolves the slot for index, asks data_.NewGroup for 12 bytes, passing that slot's
        /// offset, and returns a view at the offset NewGroup gives back. Unlike the indexer and
        /// Resize, New makes no protocol version check.
        /// </summary>
        public SubscriptionErrorGroup New(int index)
		{
			int offset1 = data_.GetArrayItemOffset(offset_, index);
			int offset2 = data_.NewGroup(offset1, 12);
			return new SubscriptionErrorGroup(data_, offset2);
		}

        /// <summary>
        /// Returns the pointer view over the slot, so any error for an unallocated group is raised
        /// later, by the view's accessors, not here.
        /// </summary>
        public SubscriptionErrorGroupNull this[int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception("The array of groups cannot be obtained due to protocol version: SubscriptionErrorGroup");
				int offset = data_.GetArrayItemOffset(offset_, index);
                return new SubscriptionErrorGroupNull(data_, offset);
			}
		}
	}

	/// <summary>
	/// Fields: the RequestId string at 8, the snapshot array at 16 and the error group array at 24;
	/// of these, only Errors depends on the protocol version.
	/// </summary>
	public struct MarketDataSubscribeReport
	{
		private MessageInfo info_;
		private MessageData data_;

		public static implicit operator Response(MarketDataSubscribeReport message)
		{
			return new Response(message.Info, message.Data);
		}

		public static implicit operator Message(MarketDataSubscribeReport message)
		{
			return new Message(message.Info, message.Data);
		}

        public MarketDataSubscribeReport(int i)
        {
            info_ = SelveRel.Net.QuoteFeed.Info.MarketDataSubscribeReport;
            data_ = SelveRel.Net.QuoteFeed.Info.MarketDataSubscribeReport.CreateData();
        }

		public MarketDataSubscribeReport(MessageInfo info, MessageData data)
		{
			if (!info.Is(SelveRel.Net.QuoteFeed.Info.MarketDataSubscribeReport))
				throw new Exception("Invalid message type cast operation");

			info_ = info;
			data_ = data;
		}

        public string RequestId { get { return data_.GetString(8); } set { data_.SetString(8, value); } }
        public int GetRequestIdLength() { return data_.GetStringLength(8); }
        public void SetRequestId(char[] value, int offset, int count) { data_.SetString(8, value, offset, count); }
        public void GetRequestId(char[] value, int offset) { data_.GetString(8, value, offset); }
        public void ReadRequestId(Stream stream, int size) { data_.ReadString(8, stream, size); }
        public void WriteRequestId(Stream stream) { data_.WriteString(8, stream); }

        public MarketDataSnapshotArray Snapshots { get { return new MarketDataSnapshotArray(data_, 16); } }

        /// <summary>
        /// Errors appeared in protocol minor version 23. For an older buffer, the array is built
        /// with minor 23, which is then always above data_.ProtocolMinorVersion, so Length is 0,
        /// Resize does nothing and indexing throws; from 23 on, it is built with the default 0 and
        /// behaves normally. Example: a buffer at 22 gives an empty, read-only Errors, while a
        /// buffer at 25 exposes the stored groups.
        /// </summary>
        public SubscriptionErrorGroupArray Errors { get { if (data_.ProtocolMinorVersion < 23) return new SubscriptionErrorGroupArray(data_, 24, 4, 23); else return new SubscriptionErrorGroupArray(data_, 24); } }

		// Message Members

		public MessageInfo Info
		{
			get { return info_; }
		}

		public MessageData Data
		{
			get { return data_; }
		}

        public MarketDataSubscribeReport Clone()
		{
			var data = data_.Clone();

			return new MarketDataSubscribeReport(info_, data);
		}

        public void Reset()
        {
            data_.Reset(info_.MinSize);
        }

        public override string ToString() { return data_.ToString(info_); }
	}
}

// MarketDataUnsubscribeRequest
// Client -> Server
// Request for unsubscribing symbols from market data streaming.

namespace SelveRel.Net.QuoteFeed
{
	/// <summary>
	/// Same Id at 8 as the subscribe request, but the list at 16 is a plain StringArray of symbol
	/// ids rather than symbol entries.
	/// </summary>
	public struct MarketDataUnsubscribeRequest
	{
		private MessageInfo info_;
		private MessageData data_;

		public static implicit operator Request(MarketDataUnsubscribeRequest message)
		{
			return new Request(message.Info, message.Data);
		}

		public static implicit operator Message(MarketDataUnsubscribeRequest message)
		{
			return new Message(message.Info, message.Data);
		}

        /// <summary>
        /// The int argument is ignored; as with the other messages, this overload allocates the
        /// buffer through CreateData.
        /// </summary>
        public MarketDataUnsubscribeRequest(int i) { info_ = SelveRel.Net.QuoteFeed.Info.MarketDataUnsubscribeRequest;
            data_ = SelveRel.Net.QuoteFeed.Info.MarketDataUnsubscribeRequest.CreateData();
        }

		public MarketDataUnsubscribeRequest(MessageInfo info, MessageData data)
		{
			if (!info.Is(SelveRel.Net.QuoteFeed.Info.MarketDataUnsubscribeRequest))
				throw new Exception("Invalid message type cast operation");

			info_ = info;
			data_ = data;
		}

        public string Id { get { return data_.GetString(8); } set { data_.SetString(8, value); } }
        public int GetIdLength() { return data_.GetStringLength(8); }
        public void SetId(char[] value, int offset, int count) { data_.SetString(8, value, offset, count); }
        public void GetId(char[] value, int offset) { data_.GetString(8, value, offset); }
        public void ReadId(Stream stream, int size) { data_.ReadString(8, stream, size); }
        public void WriteId(Stream stream) { data_.WriteString(8, stream); }

        public StringArray SymbolIds { get { return new StringArray(data_, 16); } }

		// Message Members

		public MessageInfo Info
		{
			get { return info_; }
		}

		public MessageData Data
		{
			get { return data_; }
		}

        public MarketDataUnsubscribeRequest Clone()
		{
			var data = data_.Clone();

			return new MarketDataUnsubscribeRequest(info_, data);
		}

        public void Reset()
        {
            data_.Reset(info_.MinSize);
        }

        public override string ToString() { return data_.ToString(info_); }
	}
}

// MarketDataUnsubscribeReport
// Server -> Client
// Report on client request results.

namespace SelveRel.Net.QuoteFeed
{
	/// <summary>
	/// Carries only the RequestId string at offset 8; this wrapper exposes no per-symbol results.
	/// </summary>
	public struct MarketDataUnsubscribeReport
	{
		private MessageInfo info_;
		private MessageData data_;

		public static implicit operator Response(MarketDataUnsubscribeReport message)
		{
			return new Response(message.Info, message.Data);
		}

        public static implicit operator Message(MarketDataUnsubscribeReport message)
		{
			return new Message(message.Info, message.Data);
		}

        public MarketDataUnsubscribeReport(int i) { info_ = SelveRel.Net.QuoteFeed.Info.MarketDataUnsubscribeReport;
            data_ = SelveRel.Net.QuoteFeed.Info.MarketDataUnsubscribeReport.CreateData();
        }

		public MarketDataUnsubscribeReport(MessageInfo info, MessageData data)
		{
			if (!info.Is(SelveRel.Net.QuoteFeed.Info.MarketDataUnsubscribeReport))
				throw new Exception("Invalid message type cast operation");

			info_ = info;
			data_ = data;
		}

        public string RequestId { get { return data_.GetString(8); } set { data_.SetString(8, value); } }
        public int GetRequestIdLength() { return data_.GetStringLength(8); }
        public void SetRequestId(char[] value, int offset, int count) { data_.SetString(8, value, offset, count); }
        public void GetRequestId(char[] value, int offset) { data_.GetString(8, value, offset); }
        public void ReadRequestId(Stream stream, int size) { data_.ReadString(8, stream, size); }
        public void WriteRequestId(Stream stream) { data_.WriteString(8, stream); }

		// Message Members

		public MessageInfo Info
		{
			get { return info_; }
		}

		public MessageData Data
		{
			get { return data_; }
		}

        public MarketDataUnsubscribeReport Clone()
		{
			var data = data_.Clone();

			return new MarketDataUnsubscribeReport(info_, data);
		}

        public void Reset()
        {
            data_.Reset(info_.MinSize);
        }

        public override string ToString() { return data_.ToString(info_); }
	}
}

// MarketDataRequest
// Client -> Server
// Request full market data snapshot

namespace SelveRel.Net.QuoteFeed
{
	/// <summary>
	/// Laid out like MarketDataSubscribeRequest at 8 and 16, but has no FrequencyPriority field at
	/// 24.
	/// </summary>
	public struct MarketDataRequest
	{
		private MessageInfo info_;
		private MessageData data_;

		public static implicit operator Request(MarketDataRequest message)
		{
			return new Request(message.Info, message.Data);
		}

        public static implicit operator Message(MarketDataRequest message)
		{
			return new Message(message.Info, message.Data);
		}

		public MarketDataRequest(int i) { info_ = SelveRel.Net.QuoteFeed.Info.MarketDataRequest;
            data_ = SelveRel.Net.QuoteFeed.Info.MarketDataRequest.CreateData();
        }

		public MarketDataRequest(MessageInfo info, MessageData data)
		{
			if (!info.Is(SelveRel.Net.QuoteFeed.Info.MarketDataRequest))
				throw new Exception("Invalid message type cast operation");

			info_ = info;
			data_ = data;
		}

        public string Id { get { return data_.GetString(8); } set { data_.SetString(8, value); } }
        public int GetIdLength() { return data_.GetStringLength(8); }
        public void SetId(char[] value, int offset, int count) { data_.SetString(8, value, offset, count); }
        public void GetId(char[] value, int offset) { data_.GetString(8, value, offset); }
        public void ReadId(Stream stream, int size) { data_.ReadString(8, stream, size); }
        public void WriteId(Stream stream) { data_.WriteString(8, stream); }

        public MarketDataSymbolEntryArray SymbolEntries { get { return new MarketDataSymbolEntryArray(data_, 16); } }

		// Message Members

		public MessageInfo Info
		{
			get { return info_; }
		}

		public MessageData Data
		{
			get { return data_; }
		}

        public MarketDataRequest Clone()
		{
			var data = data_.Clone();

			return new MarketDataRequest(info_, data);
		}

        public void Reset()
        {
            data_.Reset(info_.MinSize);
        }

        public override string ToString() { return data_.ToString(info_); }
	}
}

// LoginReport
// Server -> Client
// Message about successful login to the server.

namespace SelveRel.Net.QuoteFeed
{
	/// <summary>
	/// Has no field accessors, so info_ alone tells this message apart; it converts only to
	/// Message, not to Request or Response.
	/// </summary>
	public struct LoginReport
	{
		private MessageInfo info_;
		private MessageData data_;

        public static implicit operator Message(LoginReport message)
		{
			return new Message(message.Info, message.Data);
		}

        public LoginReport(int i) { info_ = SelveRel.Net.QuoteFeed.Info.LoginReport;
            data_ = SelveRel.Net.QuoteFeed.Info.LoginReport.CreateData();
        }

		public LoginReport(MessageInfo info, MessageData data)
		{
			if (!info.Is(SelveRel.Net.QuoteFeed.Info.LoginReport))
				throw new Exception("Invalid message type cast operation");

			info_ = info;
			data_ = data;
		}

		// Message Members

		public MessageInfo Info
		{
			get { return info_; }
		}

		public MessageData Data
		{
			get { return data_; }
		}

        public LoginReport Clone()
		{
			var data = data_.Clone();

			return new LoginReport(info_, data);
		}

        public void Reset()
        {
            data_.Reset(info_.MinSize);
        }

        public override string ToString() { return data_.ToString(info_); }
	}
}

// Market data types

namespace SelveRel.Net.QuoteFeed
{
	/// <summary>
	/// Group stored inline: CompressionType as a 4-byte unsigned enum at +0 and the compressed
	/// bytes as a ByteArray starting at +4; arrays hold it with an element size of 12.
	/// </summary>
	public struct MarketDataSnapshotCompressedBlock
	{
		private MessageData data_;
		private int offset_;

        public MarketDataSnapshotCompressedBlock(MessageData data, int offset)
		{
			data_ = data;
			offset_ = offset;
		}

        public MarketDataCompressionType CompressionType { get { return (MarketDataCompressionType)data_.GetUInt(offset_); } set { data_.SetUInt(offset_, (uint)value); } }

        public ByteArray Block { get { return new ByteArray(data_, offset_ + 4); } }
	}

	/// <summary>
	/// Pointer form of MarketDataSnapshotCompressedBlock: the slot at offset_ holds the group's
	/// offset or 0, and every accessor except HasValue throws through GetDataOffset when it is 0.
	/// </summary>
	public struct MarketDataSnapshotCompressedBlockNull
	{
		private MessageData data_;
		private int offset_;

        public MarketDataSnapshotCompressedBlockNull(MessageData data, int offset)
		{
			data_ = data;
			offset_ = offset;
		}

		public bool HasValue { get { return data_.GetInt(offset_) != 0; } }

        public MarketDataSnapshotCompressedBlock Value { get { return new MarketDataSnapshotCompressedBlock(data_, GetDataOffset()); } }

        public MarketDataCompressionType CompressionType { get { return (MarketDataCompressionType)data_.GetUInt(GetDataOffset()); } set { data_.SetUInt(GetDataOffset(), (uint)value); } }

        public ByteArray Block { get { return new ByteArray(data_, GetDataOffset() + 4); } }

		int GetDataOffset()
		{
			var offset = data_.GetInt(offset_);
			if (offset == 0)
				throw new Exception("Group is not allocated");
			return offset;
		}
	}

	/// <summary>
	/// Inline array of compressed blocks, 12 bytes each, with the same version gating as the other
	/// arrays; change an element through the returned view, since the indexer has no setter.
	/// </summary>
	public struct MarketDataSnapshotCompressedBlockArray
	{
		private MessageData data_;
		private int offset_;
		private int protocolMajorVersion_;
		private int protocolMinorVersion_;

        public MarketDataSnapshotCompressedBlockArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
		{
			data_ = data;
			offset_ = offset;
			protocolMajorVersion_ = protocolMajorVersion;
			protocolMinorVersion_ = protocolMinorVersion;
		}

		public void Resize(int length)
		{
			if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
				data_.ResizeArray(offset_, length, 12);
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

        public MarketDataSnapshotCompressedBlock this[int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception("The array of groups cannot be obtained due to protocol version: MarketDataSnapshotCompressedBlock");
				int offset = data_.GetArrayItemOffset(offset_, index);
                return new MarketDataSnapshotCompressedBlock(data_, offset);
			}
		}
	}

	/// <summary>
	/// Array of 4-byte offset slots, each filled through New with a 12-byte block group.
	/// </summary>
	public struct MarketDataSnapshotCompressedBlockNullArray
	{
		private MessageData data_;
		private int offset_;
		private int protocolMajorVersion_;
		private int protocolMinorVersion_;

        public MarketDataSnapshotCompressedBlockNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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
        /// Same allocation steps as SubscriptionErrorGroupNullArray.New, again with no version
        /// check.
        /// </summary>
        public MarketDataSnapshotCompressedBlock New(int index)
		{
			int offset1 = data_.GetArrayItemOffset(offset_, index);
			int offset2 = data_.NewGroup(offset1, 12);
			return new MarketDataSnapshotCompressedBlock(data_, offset2);
		}

        public MarketDataSnapshotCompressedBlockNull this[int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception("The array of groups cannot be obtained due to protocol version: MarketDataSnapshotCompressedBlock");
				int offset = data_.GetArrayItemOffset(offset_, index);
                return new MarketDataSnapshotCompressedBlockNull(data_, offset);
			}
		}
	}

	/// <summary>
	/// Message whose only field is a compressed snapshot block stored inline at offset 8, so unlike
	/// the pointer block view, there is no allocation slot to check before reading SnapshotBlock.
	/// </summary>
	public struct MarketDataUpdateCompressedBlock
	{
		private MessageInfo info_;
		private MessageData data_;

        public static implicit operator Message(MarketDataUpdateCompressedBlock message)
		{
			return new Message(message.Info, message.Data);
		}

        public MarketDataUpdateCompressedBlock(int i) { info_ = SelveRel.Net.QuoteFeed.Info.MarketDataUpdateCompressedBlock;
            data_ = SelveRel.Net.QuoteFeed.Info.MarketDataUpdateCompressedBlock.CreateData();
        }

		public MarketDataUpdateCompressedBlock(MessageInfo info, MessageData data)
		{
			if (!info.Is(SelveRel.Net.QuoteFeed.Info.MarketDataUpdateCompressedBlock))
				throw new Exception("Invalid message type cast operation");

			info_ = info;
			data_ = data;
		}

        public MarketDataSnapshotCompressedBlock SnapshotBlock { get { return new MarketDataSnapshotCompressedBlock(data_, 8); } }

		// Message Members

		public MessageInfo Info
		{
			get { return info_; }
		}

		public MessageData Data
		{
			get { return data_; }
		}

        public MarketDataUpdateCompressedBlock Clone()
		{
			var data = data_.Clone();

			return new MarketDataUpdateCompressedBlock(info_, data);
		}

        public void Reset()
        {
            data_.Reset(info_.MinSize);
        }

        public override string ToString() { return data_.ToString(info_); }
	}
}

namespace SelveRel.Net.QuoteFeed
{
	/// <summary>
	/// Enum array of CurrencyTypeListRequestType with the same 4-byte element size and version
	/// gating as SubscriptionErrorCodesArray: a hidden field reads as length 0, ignores Resize and
	/// writes, and throws on indexed reads.
	/// </summary>
	public struct CurrencyTypeListRequestTypeArray
	{
		private MessageData data_;
		private int offset_;
		private int protocolMajorVersion_;
		private int protocolMinorVersion_;

        public CurrencyTypeListRequestTypeArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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

		public CurrencyTypeListRequestType this[int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception("The array of enums cannot be obtained due to protocol version: CurrencyTypeListRequestType");
				int offset = data_.GetArrayItemOffset(offset_, index);
				return (CurrencyTypeListRequestType)data_.GetUInt(offset);
			}
			set
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					return;
				int offset = data_.GetArrayItemOffset(offset_, index);
				data_.SetUInt(offset, (uint)value);
			}
		}
	}

	/// <summary>
	/// Nullable counterpart: elements go through the UIntNull accessors, so each element can be
	/// stored and read as null, under the same version gating.
	/// </summary>
	public struct CurrencyTypeListRequestTypeNullArray
	{
		private MessageData data_;
		private int offset_;
		private int protocolMajorVersion_;
		private int protocolMinorVersion_;

		public CurrencyTypeListRequestTypeNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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

		public CurrencyTypeListRequestType? this[int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception("The array of enums cannot be obtained due to protocol version: CurrencyTypeListRequestType");
				int offset = data_.GetArrayItemOffset(offset_, index);
				uint? value = data_.GetUIntNull(offset);
				return value.HasValue ? (CurrencyTypeListRequestType?)value.Value : null;
			}
			set
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					return;
				int offset = data_.GetArrayItemOffset(offset_, index);
				data_.SetUIntNull(offset, value.HasValue ? (uint?)value.Value : null);
			}
		}
	}
}
