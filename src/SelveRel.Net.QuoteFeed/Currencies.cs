/*
 * Defines fixed-offset views over a MessageData buffer for the currency list exchange: a request
 * carrying an Id, a request type and a filter, and a report carrying a request id and an array of
 * 68-byte Currency groups. Each struct holds only the buffer and an offset, so every property read
 * or write goes straight to the buffer and nothing is cached. The array views find an item's
 * position with GetArrayItemOffset and first compare the minor version they were built with
 * against the message's own ProtocolMinorVersion. A nullable group is stored as a 4-byte slot
 * holding the group's offset, where 0 means not allocated.
 */
using System;
using SelveRel.Net.Core;

namespace SelveRel.Net.QuoteFeed
{
	//-----------------------------------------------------------
	//CurrencyListRequestType array
	//-----------------------------------------------------------

	public struct CurrencyListRequestTypeArray
	{
		//-----------------------------------------------------------
		//Data
		//-----------------------------------------------------------

		private MessageData data_;
		/// <summary>
		/// Position of the array's header in data_; Length, Resize and item lookups all pass it to
		/// MessageData rather than storing items here.
		/// </summary>
		private int offset_;
		/// <summary>
		/// The minor version is the lowest message minor version at which this array exists; with
		/// the default of 0 the check passes for any non-negative message version.
		/// </summary>
		private int protocolMajorVersion_, protocolMinorVersion_;

		//-----------------------------------------------------------
		//Constructor
		//-----------------------------------------------------------

		public CurrencyListRequestTypeArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
		{
			data_ = data;
			offset_ = offset;

			protocolMajorVersion_ = protocolMajorVersion;
			protocolMinorVersion_ = protocolMinorVersion;
		}

		//-----------------------------------------------------------
		//Resize
		//-----------------------------------------------------------

		public void Resize(int length)
		{
			// Below the required version the resize is skipped without error. For example, a view
			// built with minor 5 over a message at minor 3 leaves the buffer untouched. Each item
			// is 4 bytes, one uint per enum value.
			if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
				data_.ResizeArray(offset_, length, 4);
		}

		//-----------------------------------------------------------
		//Properties
		//-----------------------------------------------------------

		public int Length { get { return protocolMinorVersion_ <= data_.ProtocolMinorVersion ? data_.GetArrayLength(offset_) : 0; } }
		/// <summary>
		/// Reads and writes behave differently when the version check fails: the getter throws,
		/// while the setter silently drops the value.
		/// </summary>
		public CurrencyListRequestType this[int index]
		{
			get
			{
				// Fails loudly so a missing array is not mistaken for a stored default enum value.
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception("The array of enums cannot be obtained due to protocol version: CurrencyListRequestType");

				// Item positions come from MessageData, so an out-of-range index is handled there,
				// not here.
				var itemOffset = data_.GetArrayItemOffset(offset_, index);
				// The stored uint is cast straight to the enum, so a number with no named member
				// still comes back as that raw value.
				return (CurrencyListRequestType)data_.GetUInt(itemOffset);
			}
			set
			{
				// Writes to an array the message version lacks are ignored, matching Resize and
				// the Length of 0.
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					return;

				var itemOffset = data_.GetArrayItemOffset(offset_, index);
				data_.SetUInt(itemOffset, (uint)value);
			}
		}
	}
	//-----------------------------------------------------------
	//CurrencyListRequestType array with null items
	//-----------------------------------------------------------

	public struct CurrencyListRequestTypeNullArray
	{
		//-----------------------------------------------------------
		//Data
		//-----------------------------------------------------------

		private MessageData data_;
		private int offset_;
		private int protocolMajorVersion_, protocolMinorVersion_;

		//-----------------------------------------------------------
		//Constructor
		//-----------------------------------------------------------

		public CurrencyListRequestTypeNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
		{
			data_ = data;
			offset_ = offset;

			protocolMajorVersion_ = protocolMajorVersion;
			protocolMinorVersion_ = protocolMinorVersion;
		}

		//-----------------------------------------------------------
		//Resize
		//-----------------------------------------------------------

		public void Resize(int length)
		{
			if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
				data_.ResizeArray(offset_, length, 4);
		}

		//-----------------------------------------------------------
		//Properties
		//-----------------------------------------------------------

		public int Length { get { return protocolMinorVersion_ <= data_.ProtocolMinorVersion ? data_.GetArrayLength(offset_) : 0; } }
		/// <summary>
		/// Same gating as the non-null array, but each 4-byte item can also hold null through the
		/// UIntNull accessors.
		/// </summary>
		public CurrencyListRequestType? this[int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception("The array of enums cannot be obtained due to protocol version: CurrencyListRequestType");

				var itemOffset = data_.GetArrayItemOffset(offset_, index);
				var value = data_.GetUIntNull(itemOffset);

				// A stored null stays null instead of being turned into the enum's zero value.
				return value != null ? (CurrencyListRequestType)value.Value : (CurrencyListRequestType?)null;
			}
			set
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					return;

				var itemOffset = data_.GetArrayItemOffset(offset_, index);
				// Null is passed through as a null uint so it round-trips to a null from the
				// getter.
				data_.SetUIntNull(itemOffset, value != null ? (uint)value.Value : (uint?)null);
			}
		}
	}
	//-----------------------------------------------------------
	//CurrencyType array
	//-----------------------------------------------------------

	public struct CurrencyTypeArray
	{
		//-----------------------------------------------------------
		//Data
		//-----------------------------------------------------------

		private MessageData data_;
		private int offset_;
		private int protocolMajorVersion_, protocolMinorVersion_;

		//-----------------------------------------------------------
		//Constructor
		//-----------------------------------------------------------

		public CurrencyTypeArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
		{
			data_ = data;
			offset_ = offset;

			protocolMajorVersion_ = protocolMajorVersion;
			protocolMinorVersion_ = protocolMinorVersion;
		}

		//-----------------------------------------------------------
		//Resize
		//-----------------------------------------------------------

		public void Resize(int length)
		{
			if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
				data_.ResizeArray(offset_, length, 4);
		}

		//-----------------------------------------------------------
		//Properties
		//-----------------------------------------------------------

		public int Length { get { return protocolMinorVersion_ <= data_.ProtocolMinorVersion ? data_.GetArrayLength(offset_) : 0; } }
		/// <summary>
		/// Gated like the other enum arrays: below the required minor version the getter throws and
		/// the setter does nothing.
		/// </summary>
		public CurrencyType this[int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception("The array of enums cannot be obtained due to protocol version: CurrencyType");

				var itemOffset = data_.GetArrayItemOffset(offset_, index);
				// Raw uint cast to CurrencyType with no range check.
				return (CurrencyType)data_.GetUInt(itemOffset);
			}
			set
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					return;

				var itemOffset = data_.GetArrayItemOffset(offset_, index);
				// Stored as a 4-byte uint, matching the item size passed to ResizeArray.
				data_.SetUInt(itemOffset, (uint)value);
			}
		}
	}
	//-----------------------------------------------------------
	//CurrencyType array with null items
	//-----------------------------------------------------------

	public struct CurrencyTypeNullArray
	{
		//-----------------------------------------------------------
		//Data
		//-----------------------------------------------------------

		private MessageData data_;
		private int offset_;
		private int protocolMajorVersion_, protocolMinorVersion_;

		//-----------------------------------------------------------
		//Constructor
		//-----------------------------------------------------------

		public CurrencyTypeNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
		{
			data_ = data;
			offset_ = offset;

			protocolMajorVersion_ = protocolMajorVersion;
			protocolMinorVersion_ = protocolMinorVersion;
		}

		//-----------------------------------------------------------
		//Resize
		//-----------------------------------------------------------

		public void Resize(int length)
		{
			if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
				data_.ResizeArray(offset_, length, 4);
		}

		//-----------------------------------------------------------
		//Properties
		//-----------------------------------------------------------

		public int Length { get { return protocolMinorVersion_ <= data_.ProtocolMinorVersion ? data_.GetArrayLength(offset_) : 0; } }
		/// <summary>
		/// Nullable counterpart of CurrencyTypeArray; a null item reads back as null, not as a
		/// CurrencyType value.
		/// </summary>
		public CurrencyType? this[int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception("The array of enums cannot be obtained due to protocol version: CurrencyType");

				var itemOffset = data_.GetArrayItemOffset(offset_, index);
				var value = data_.GetUIntNull(itemOffset);

				// Keeps null distinct from any CurrencyType value, including the one equal to 0.
				return value != null ? (CurrencyType)value.Value : (CurrencyType?)null;
			}
			set
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					return;

				var itemOffset = data_.GetArrayItemOffset(offset_, index);
				data_.SetUIntNull(itemOffset, value != null ? (uint)value.Value : (uint?)null);
			}
		}
	}
	//-----------------------------------------------------------
	//CurrencyListRequest
	//-----------------------------------------------------------

	public struct CurrencyListRequest
	{
		//-----------------------------------------------------------
		//Data
		//-----------------------------------------------------------

		private MessageInfo info_;
		/// <summary>
		/// Field offsets used below (8, 16, 20) are positions in this buffer; the layout starts at
		/// 8.
		/// </summary>
		private MessageData data_;

		//-----------------------------------------------------------
		//Converting
		//-----------------------------------------------------------

		public static implicit operator Request(CurrencyListRequest message) { return new Request(message.Info, message.Data); }
		/// <summary>
		/// Both conversions build the general message type from the same Info and Data, so changes
		/// through either view land in one buffer.
		/// </summary>
		public static implicit operator Message(CurrencyListRequest message) { return new Message(message.Info, message.Data); }
		/// <summary>
		/// The int argument is not read; this overload only creates a fresh buffer laid out for
		/// CurrencyListRequest.
		/// </summary>
		public CurrencyListRequest(int i) { info_ = QuoteFeed.Info.CurrencyListRequest; data_ = info_.CreateData(); }
		public CurrencyListRequest(MessageInfo info, MessageData data)
		{
			// Rejects any info that is not this message type, so field offsets are never applied
			// to another layout.
			if (!info.Is(QuoteFeed.Info.CurrencyListRequest)) throw new Exception("Invalid message type cast operation");

			info_ = info; data_ = data;
		}

		//-----------------------------------------------------------
		//Properties
		//-----------------------------------------------------------

		public string Id { get { return data_.GetString(8); } set { data_.SetString(8, value); } }
		public int GetIdLength() { return data_.GetStringLength(8); }
		public void SetId(char[] value, int offset, int count) { data_.SetString(8, value, offset, count); }
		public void GetId(char[] value, int offset) { data_.GetString(8, value, offset); }
		public void ReadId(System.IO.Stream stream, int size) { data_.ReadString(8, stream, size); }
		public void WriteId(System.IO.Stream stream) { data_.WriteString(8, stream); }
		/// <summary>
		/// A 4-byte uint at offset 16, between the 8-byte Id slot and the Filter array at 20.
		/// </summary>
		public CurrencyListRequestType Type { get { return (CurrencyListRequestType)data_.GetUInt(16); } set { data_.SetUInt(16, (uint)value); } }
		/// <summary>
		/// Below minor version 32 the string array view is built with 4 and 32 as its version
		/// arguments; from 32 on it is built with zeros. Either way it points at offset 20.
		/// </summary>
		public StringArray Filter { get { return data_.ProtocolMinorVersion < 32 ? new StringArray(data_, 20, 4, 32) : new StringArray(data_, 20, 0, 0); } }

		public MessageInfo Info { get { return info_; } }
		public MessageData Data { get { return data_; } }

		/// <summary>
		/// Clone copies through data_.Clone and rewraps the result with the same info, so the
		/// constructor's type check passes again.
		/// </summary>
		public CurrencyListRequest Clone()
		{
			var clone = data_.Clone();
			return new CurrencyListRequest(info_, clone);
		}
		public void Reset()
		{
			// Resets the buffer to the size the message info declares as its minimum.
			data_.Reset(info_.MinSize);
		}

		/// <summary>
		/// Formatting needs info_ to know the field layout of data_.
		/// </summary>
		public override string ToString() { return data_.ToString(info_); }
	}
	//-----------------------------------------------------------
	//Currency
	//-----------------------------------------------------------

	public struct Currency
	{
		//-----------------------------------------------------------
		//Data
		//-----------------------------------------------------------

		private MessageData data_;
		/// <summary>
		/// Start of this group inside data_; all field offsets below are added to it.
		/// </summary>
		private int offset_;

		//-----------------------------------------------------------
		//Constructor
		//-----------------------------------------------------------

		public Currency(MessageData data, int offset) { data_ = data; offset_ = offset; }

		//-----------------------------------------------------------
		//Properties
		//-----------------------------------------------------------

		public string Id { get { return data_.GetString(offset_); } set { data_.SetString(offset_, value); } }
		/// <summary>
		/// The Id occupies an 8-byte slot at the group start, which is why Description begins at
		/// +8.
		/// </summary>
		public int GetIdLength() { return data_.GetStringLength(offset_); }
		public void SetId(char[] value, int offset, int count) { data_.SetString(offset_, value, offset, count); }
		public void GetId(char[] value, int offset) { data_.GetString(offset_, value, offset); }
		public void ReadId(System.IO.Stream stream, int size) { data_.ReadString(offset_, stream, size); }
		public void WriteId(System.IO.Stream stream) { data_.WriteString(offset_, stream); }
		/// <summary>
		/// Description is nullable: the property reads and writes through the UStringNull
		/// accessors.
		/// </summary>
		public string Description { get { return data_.GetUStringNull(offset_ + 8); } set { data_.SetUStringNull(offset_ + 8, value); } }
		public int? GetDescriptionLength() { return data_.GetUStringNullLength(offset_ + 8); }
		/// <summary>
		/// This overload writes a slice of value, count chars from offset, through SetUString; the
		/// Description property setter is the path that uses SetUStringNull.
		/// </summary>
		public void SetDescription(char[] value, int offset, int count) { data_.SetUString(offset_ + 8, value, offset, count); }
		public void GetDescription(char[] value, int offset) { data_.GetUString(offset_ + 8, value, offset); }
		public void ReadDescription(System.IO.Stream stream, int size) { data_.ReadUString(offset_ + 8, stream, size); }
		public void WriteDescription(System.IO.Stream stream) { data_.WriteUString(offset_ + 8, stream); }
		/// <summary>
		/// Precision at +16 and SortOrder at +20 are 4-byte ints present at every protocol version.
		/// </summary>
		public int Precision { get { return data_.GetInt(offset_ + 16); } set { data_.SetInt(offset_ + 16, value); } }
		public int SortOrder { get { return data_.GetInt(offset_ + 20); } set { data_.SetInt(offset_ + 20, value); } }
		/// <summary>
		/// Below minor version 4 the getter returns CurrencyType.Default and the setter discards
		/// its value, so older messages never see bytes at +24.
		/// </summary>
		[Obsolete]
		public CurrencyType Type { get { return data_.ProtocolMinorVersion >= 4 ? (CurrencyType)data_.GetUInt(offset_ + 24) : CurrencyType.Default; } set { if (data_.ProtocolMinorVersion >= 4) data_.SetUInt(offset_ + 24, (uint)value); } }
		/// <summary>
		/// Tax is an 8-byte nullable double at +28, read only from minor version 12; earlier
		/// messages report null rather than 0.
		/// </summary>
		public double? Tax { get { return data_.ProtocolMinorVersion >= 12 ? data_.GetDoubleNull(offset_ + 28) : (double?)null; } set { if (data_.ProtocolMinorVersion >= 12) data_.SetDoubleNull(offset_ + 28, value); } }
		/// <summary>
		/// TypeId starts at +36, after Tax's 8 bytes, and exists from minor version 16; before that
		/// the getter returns null and each char and stream method does nothing.
		/// </summary>
		public string TypeId { get { return data_.ProtocolMinorVersion >= 16 ? data_.GetString(offset_ + 36) : null; } set { if (data_.ProtocolMinorVersion >= 16) data_.SetString(offset_ + 36, value); } }
		/// <summary>
		/// Returns 0 on older versions, so a caller sizing a buffer from it copies nothing.
		/// </summary>
		public int GetTypeIdLength() { return data_.ProtocolMinorVersion >= 16 ? data_.GetStringLength(offset_ + 36) : 0; }
		public void SetTypeId(char[] value, int offset, int count) { if (data_.ProtocolMinorVersion >= 16) data_.SetString(offset_ + 36, value, offset, count); }
		public void GetTypeId(char[] value, int offset) { if (data_.ProtocolMinorVersion >= 16) data_.GetString(offset_ + 36, value, offset); }
		public void ReadTypeId(System.IO.Stream stream, int size) { if (data_.ProtocolMinorVersion >= 16) data_.ReadString(offset_ + 36, stream, size); }
		public void WriteTypeId(System.IO.Stream stream) { if (data_.ProtocolMinorVersion >= 16) data_.WriteString(offset_ + 36, stream); }
		/// <summary>
		/// ExposureSwapSize needs minor 33 and the two interest fields need minor 37; older
		/// messages read 0. Offsets run +44, +52, +60, and the last 8-byte double ends at 68, the
		/// group size used by both Currency arrays.
		/// </summary>
		public double ExposureSwapSize { get { return data_.ProtocolMinorVersion >= 33 ? data_.GetDouble(offset_ + 44) : 0; } set { if (data_.ProtocolMinorVersion >= 33) data_.SetDouble(offset_ + 44, value); } }
		public double InterestRate { get { return data_.ProtocolMinorVersion >= 37 ? data_.GetDouble(offset_ + 52) : 0; } set { if (data_.ProtocolMinorVersion >= 37) data_.SetDouble(offset_ + 52, value); } }
		public double InterestMarkup { get { return data_.ProtocolMinorVersion >= 37 ? data_.GetDouble(offset_ + 60) : 0; } set { if (data_.ProtocolMinorVersion >= 37) data_.SetDouble(offset_ + 60, value); } }
	}
	//-----------------------------------------------------------
	//Currency null
	//-----------------------------------------------------------

	public struct CurrencyNull
	{
		//-----------------------------------------------------------
		//Data
		//-----------------------------------------------------------

		private MessageData data_;
		/// <summary>
		/// Position of a 4-byte slot whose value is the group's offset in data_, not the group
		/// itself.
		/// </summary>
		private int offset_;

		//-----------------------------------------------------------
		//Constructor
		//-----------------------------------------------------------

		public CurrencyNull(MessageData data, int offset) { data_ = data; offset_ = offset; }

		//-----------------------------------------------------------
		//Properties
		//-----------------------------------------------------------

		public bool HasValue { get { return data_.GetInt(offset_) != 0; } }
		/// <summary>
		/// The returned Currency reads at the group offset taken from the slot, so it throws here
		/// too if the slot is 0.
		/// </summary>
		public Currency Value { get { return new Currency(data_, GetDataOffset()); } }
		/// <summary>
		/// Every accessor below re-reads the slot through GetDataOffset on each call; check
		/// HasValue first, since an unallocated slot makes each of them throw.
		/// </summary>
		public string Id { get { return data_.GetString(GetDataOffset()); } set { data_.SetString(GetDataOffset(), value); } }
		public int GetIdLength() { return data_.GetStringLength(GetDataOffset()); }
		public void SetId(char[] value, int offset, int count) { data_.SetString(GetDataOffset(), value, offset, count); }
		public void GetId(char[] value, int offset) { data_.GetString(GetDataOffset(), value, offset); }
		public void ReadId(System.IO.Stream stream, int size) { data_.ReadString(GetDataOffset(), stream, size); }
		public void WriteId(System.IO.Stream stream) { data_.WriteString(GetDataOffset(), stream); }
		/// <summary>
		/// Same layout as Currency, with the group offset read from the slot in place of a fixed
		/// start.
		/// </summary>
		public string Description { get { return data_.GetUStringNull(GetDataOffset() + 8); } set { data_.SetUStringNull(GetDataOffset() + 8, value); } }
		public int? GetDescriptionLength() { return data_.GetUStringNullLength(GetDataOffset() + 8); }
		public void SetDescription(char[] value, int offset, int count) { data_.SetUString(GetDataOffset() + 8, value, offset, count); }
		public void GetDescription(char[] value, int offset) { data_.GetUString(GetDataOffset() + 8, value, offset); }
		public void ReadDescription(System.IO.Stream stream, int size) { data_.ReadUString(GetDataOffset() + 8, stream, size); }
		public void WriteDescription(System.IO.Stream stream) { data_.WriteUString(GetDataOffset() + 8, stream); }
		public int Precision { get { return data_.GetInt(GetDataOffset() + 16); } set { data_.SetInt(GetDataOffset() + 16, value); } }
		public int SortOrder { get { return data_.GetInt(GetDataOffset() + 20); } set { data_.SetInt(GetDataOffset() + 20, value); } }
		[Obsolete]
		public CurrencyType Type { get { return data_.ProtocolMinorVersion >= 4 ? (CurrencyType)data_.GetUInt(GetDataOffset() + 24) : CurrencyType.Default; } set { if (data_.ProtocolMinorVersion >= 4) data_.SetUInt(GetDataOffset() + 24, (uint)value); } }
		public double? Tax { get { return data_.ProtocolMinorVersion >= 12 ? data_.GetDoubleNull(GetDataOffset() + 28) : (double?)null; } set { if (data_.ProtocolMinorVersion >= 12) data_.SetDoubleNull(GetDataOffset() + 28, value); } }
		public string TypeId { get { return data_.ProtocolMinorVersion >= 16 ? data_.GetString(GetDataOffset() + 36) : null; } set { if (data_.ProtocolMinorVersion >= 16) data_.SetString(GetDataOffset() + 36, value); } }
		public int GetTypeIdLength() { return data_.ProtocolMinorVersion >= 16 ? data_.GetStringLength(GetDataOffset() + 36) : 0; }
		public void SetTypeId(char[] value, int offset, int count) { if (data_.ProtocolMinorVersion >= 16) data_.SetString(GetDataOffset() + 36, value, offset, count); }
		public void GetTypeId(char[] value, int offset) { if (data_.ProtocolMinorVersion >= 16) data_.GetString(GetDataOffset() + 36, value, offset); }
		public void ReadTypeId(System.IO.Stream stream, int size) { if (data_.ProtocolMinorVersion >= 16) data_.ReadString(GetDataOffset() + 36, stream, size); }
		public void WriteTypeId(System.IO.Stream stream) { if (data_.ProtocolMinorVersion >= 16) data_.WriteString(GetDataOffset() + 36, stream); }
		public double ExposureSwapSize { get { return data_.ProtocolMinorVersion >= 33 ? data_.GetDouble(GetDataOffset() + 44) : 0; } set { if (data_.ProtocolMinorVersion >= 33) data_.SetDouble(GetDataOffset() + 44, value); } }
		public double InterestRate { get { return data_.ProtocolMinorVersion >= 37 ? data_.GetDouble(GetDataOffset() + 52) : 0; } set { if (data_.ProtocolMinorVersion >= 37) data_.SetDouble(GetDataOffset() + 52, value); } }
		public double InterestMarkup { get { return data_.ProtocolMinorVersion >= 37 ? data_.GetDouble(GetDataOffset() + 60) : 0; } set { if (data_.ProtocolMinorVersion >= 37) data_.SetDouble(GetDataOffset() + 60, value); } }

		//-----------------------------------------------------------
		//Private methods
		//-----------------------------------------------------------

		private int GetDataOffset()
		{
			// A slot value of 0 is the only marker of an absent group; any other value is used
			// directly as an offset into data_.
			var value = data_.GetInt(offset_);
			if (value == 0) throw new Exception("Group is not allocated");
			return value;
		}
	}
	//-----------------------------------------------------------
	//Currency array
	//-----------------------------------------------------------

	public struct CurrencyArray
	{
		//-----------------------------------------------------------
		//Data
		//-----------------------------------------------------------

		private MessageData data_;
		private int offset_;
		/// <summary>
		/// Items here are whole 68-byte Currency groups stored inline, not slots.
		/// </summary>
		private int protocolMajorVersion_, protocolMinorVersion_;

		//-----------------------------------------------------------
		//Constructor
		//-----------------------------------------------------------

		public CurrencyArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
		{
			data_ = data;
			offset_ = offset;

			protocolMajorVersion_ = protocolMajorVersion;
			protocolMinorVersion_ = protocolMinorVersion;
		}

		//-----------------------------------------------------------
		//Resize
		//-----------------------------------------------------------

		public void Resize(int length)
		{
			// The element size of 68 must match the Currency layout, whose last field ends at +68.
			if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
				data_.ResizeArray(offset_, length, 68);
		}

		//-----------------------------------------------------------
		//Properties
		//-----------------------------------------------------------

		public int Length { get { return protocolMinorVersion_ <= data_.ProtocolMinorVersion ? data_.GetArrayLength(offset_) : 0; } }
		/// <summary>
		/// Read-only indexer: it hands out a Currency view over the item, and fields are changed
		/// through that view.
		/// </summary>
		public Currency this[int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception("The array of groups cannot be obtained due to protocol version: Currency");

				// The item offset is the group start, so Currency's field offsets apply directly.
				var itemOffset = data_.GetArrayItemOffset(offset_, index);
				return new Currency(data_, itemOffset);
			}
		}
	}
	//-----------------------------------------------------------
	//Currency null array
	//-----------------------------------------------------------

	public struct CurrencyNullArray
	{
		//-----------------------------------------------------------
		//Data
		//-----------------------------------------------------------

		private MessageData data_;
		private int offset_;
		private int protocolMajorVersion_, protocolMinorVersion_;

		//-----------------------------------------------------------
		//Constructor
		//-----------------------------------------------------------

		public CurrencyNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
		{
			data_ = data;
			offset_ = offset;

			protocolMajorVersion_ = protocolMajorVersion;
			protocolMinorVersion_ = protocolMinorVersion;
		}

		//-----------------------------------------------------------
		//Resize
		//-----------------------------------------------------------

		public void Resize(int length)
		{
			// Items are 4-byte slots holding group offsets, so resizing reserves slots only;
			// groups are made with New.
			if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
				data_.ResizeArray(offset_, length, 4);
		}

		//-----------------------------------------------------------
		//Properties
		//-----------------------------------------------------------

		public int Length { get { return protocolMinorVersion_ <= data_.ProtocolMinorVersion ? data_.GetArrayLength(offset_) : 0; } }
		/// <summary>
		/// New skips the version check used by the indexer and Resize.
		/// </summary>
		public Currency New(int index)
		{
			var itemOffset = data_.GetArrayItemOffset(offset_, index);
			// Asks MessageData for a 68-byte group tied to this slot and returns a Currency over
			// the offset it gives back.
			var dataOffset = data_.NewGroup(itemOffset, 68);
			return new Currency(data_, dataOffset);
		}
		/// <summary>
		/// Returns a CurrencyNull over the slot, so callers can test HasValue before reading
		/// fields.
		/// </summary>
		public CurrencyNull this[int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception("The array of groups cannot be obtained due to protocol version: Currency");

				var itemOffset = data_.GetArrayItemOffset(offset_, index);
				return new CurrencyNull(data_, itemOffset);
			}
		}
	}
	//-----------------------------------------------------------
	//CurrencyListReport
	//-----------------------------------------------------------

	public struct CurrencyListReport
	{
		//-----------------------------------------------------------
		//Data
		//-----------------------------------------------------------

		private MessageInfo info_;
		/// <summary>
		/// RequestId sits at offset 8 and the Currencies array header at 16.
		/// </summary>
		private MessageData data_;

		//-----------------------------------------------------------
		//Converting
		//-----------------------------------------------------------

		public static implicit operator Response(CurrencyListReport message) { return new Response(message.Info, message.Data); }
		public static implicit operator Message(CurrencyListReport message) { return new Message(message.Info, message.Data); }
		/// <summary>
		/// The int argument is not read; it only selects creating a new buffer for
		/// CurrencyListReport.
		/// </summary>
		public CurrencyListReport(int i) { info_ = QuoteFeed.Info.CurrencyListReport; data_ = info_.CreateData(); }
		public CurrencyListReport(MessageInfo info, MessageData data)
		{
			// Guards against wrapping a buffer of another message type, whose offsets would not
			// match.
			if (!info.Is(QuoteFeed.Info.CurrencyListReport)) throw new Exception("Invalid message type cast operation");

			info_ = info; data_ = data;
		}

		//-----------------------------------------------------------
		//Properties
		//-----------------------------------------------------------

		public string RequestId { get { return data_.GetString(8); } set { data_.SetString(8, value); } }
		public int GetRequestIdLength() { return data_.GetStringLength(8); }
		public void SetRequestId(char[] value, int offset, int count) { data_.SetString(8, value, offset, count); }
		public void GetRequestId(char[] value, int offset) { data_.GetString(8, value, offset); }
		public void ReadRequestId(System.IO.Stream stream, int size) { data_.ReadString(8, stream, size); }
		public void WriteRequestId(System.IO.Stream stream) { data_.WriteString(8, stream); }
		/// <summary>
		/// Built with version 0, so the array is usable at any non-negative message minor version.
		/// </summary>
		public CurrencyArray Currencies { get { return new CurrencyArray(data_, 16, 0, 0); } }

		public MessageInfo Info { get { return info_; } }
		public MessageData Data { get { return data_; } }

		/// <summary>
		/// The copy shares no buffer with this report; the constructor check runs again on the same
		/// info.
		/// </summary>
		public CurrencyListReport Clone()
		{
			var clone = data_.Clone();
			return new CurrencyListReport(info_, clone);
		}
		/// <summary>
		/// Truncates or clears the buffer to the report's declared minimum size.
		/// </summary>
		public void Reset()
		{
			data_.Reset(info_.MinSize);
		}

		public override string ToString() { return data_.ToString(info_); }
	}
}
