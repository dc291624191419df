/*
 * Typed views over a MessageData buffer for quote-feed messages: market data reports and updates,
 * notifications, and the snapshot, entry and symbol groups inside them. No struct here holds field
 * values. Each keeps the buffer and a byte offset, and every getter or setter reads or writes the
 * buffer at that offset plus a fixed displacement. The message structs root their layout at offset
 * 8 and hand out group and array views for the nested parts. Array views gate Length, Resize and
 * indexing on the buffer's protocol minor version. Null variants keep a 4-byte slot per item that
 * points to a group allocated separately with New.
 */
namespace SelveRel.Net.QuoteFeed
{
	using System;
	using SelveRel.Net.Core;

	/// <summary>
	/// View over an inline array of MarketDataEntry groups whose array header sits at offset_; each
	/// item is 20 bytes, the size passed to ResizeArray.
	/// </summary>
	public struct MarketDataEntryArray
	{
		#region Private

		MessageData data_;
		int offset_;
		int protocolMajorVersion_;
		/// <summary>
		/// Minor version in which this array exists in the layout; the version checks compare it
		/// with data_.ProtocolMinorVersion. The accessors in this file pass 0, so for them the gate
		/// passes whenever the buffer's minor version is 0 or more.
		/// </summary>
		int protocolMinorVersion_;

		#endregion

		public MarketDataEntryArray (MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
		{
			data_ = data;
			offset_ = offset;
			protocolMajorVersion_ = protocolMajorVersion;
			protocolMinorVersion_ = protocolMinorVersion;
		}

		/// <summary>
		/// Resizes to length items of 20 bytes. When the buffer's minor version is older than the
		/// array's, the call does nothing and the buffer is left unchanged.
		/// </summary>
		public void Resize (int length)
		{
			if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
				data_.ResizeArray (offset_, length, 20);
		}

		public int Length
		{
			get
			{
				// An array missing from the buffer's version reports length 0, so a loop bounded
				// by Length never reaches the throwing indexer.
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					return 0;
				return data_.GetArrayLength (offset_);
			}
		}

		public MarketDataEntry this [int index]
		{
			get
			{
				// Unlike Length, indexing an array that is absent from the buffer's version throws
				// instead of returning a default.
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception ("The array of groups cannot be obtained due to protocol version: MarketDataEntry");

				// GetArrayItemOffset turns the index into the item's byte offset in the buffer,
				// and the group view returned reads its fields relative to that offset.
				int itemOffset = data_.GetArrayItemOffset (offset_, index);
				var result = new MarketDataEntry (data_, itemOffset);
				return result;
			}
		}
	}

	/// <summary>
	/// Array of optional MarketDataEntry groups: each item is a 4-byte slot, and the 20-byte group
	/// behind a slot is allocated by New.
	/// </summary>
	public struct MarketDataEntryNullArray
	{
		#region Private

		MessageData data_;
		int offset_;
		int protocolMajorVersion_;
		int protocolMinorVersion_;

		#endregion

		public MarketDataEntryNullArray (MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
		{
			data_ = data;
			offset_ = offset;
			protocolMajorVersion_ = protocolMajorVersion;
			protocolMinorVersion_ = protocolMinorVersion;
		}

		public void Resize (int length)
		{
			// ResizeArray receives only the 4-byte slot size, not the 20-byte group size, so
			// groups for the slots are created separately through New.
			if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
				data_.ResizeArray (offset_, length, 4);
		}

		public int Length
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					return 0;
				return data_.GetArrayLength (offset_);
			}
		}

		/// <summary>
		/// Allocates the 20-byte group for slot index and returns a direct MarketDataEntry view on
		/// it, with no slot indirection on later field access.
		/// </summary>
		public MarketDataEntry New (int index)
		{
			int itemOffset = data_.GetArrayItemOffset (offset_, index);
			// NewGroup is given the slot's offset and the group size, and it returns the offset
			// where the group's data starts.
			int dataOffset = data_.NewGroup (itemOffset, 20);
			var result = new MarketDataEntry (data_, dataOffset);
			return result;
		}

		/// <summary>
		/// Returns a view of the slot itself rather than of the group, so callers can test whether
		/// a group is present before reading it.
		/// </summary>
		public MarketDataEntryNull this [int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception ("The array of groups cannot be obtained due to protocol version: MarketDataEntry");

				int itemOffset = data_.GetArrayItemOffset (offset_, index);
				var result = new MarketDataEntryNull (data_, itemOffset);
				return result;
			}
		}
	}

	/// <summary>
	/// Fixed 41-byte group: Id at +0 and SymbolId at +8 in 8-byte string slots, OrigTime +16,
	/// BidCount +24, AskCount +26, the Entries array header +28, IndicativeTick +36 and TickType
	/// +37. Adding TickType's 4 bytes to 37 gives the 41 that the snapshot arrays pass to
	/// ResizeArray and NewGroup.
	/// </summary>
	public struct MarketDataSnapshot
	{
		#region Private

		MessageData data_;
		int offset_;

		#endregion

		public MarketDataSnapshot (MessageData data, int offset)
		{
			data_ = data;
			offset_ = offset;
		}

		public String Id
		{
			get
			{
				return data_.GetString (offset_);
			}
			set
			{
				data_.SetString (offset_, value);
			}
		}

		/// <summary>
		/// Pairs with GetId: use it to size the char array that GetId fills starting at the given
		/// offset.
		/// </summary>
		public int GetIdLength ()
		{
			return data_.GetStringLength (offset_);
		}

		// non-null value only
		public void SetId (Char[] value, int offset, int count)
		{
			data_.SetString (offset_, value, offset, count);
		}

		public void GetId (Char[] value, int offset)
		{
			data_.GetString (offset_, value, offset);
		}

		/// <summary>
		/// Fills Id from the stream and passes size through to ReadString. WriteId is the reverse
		/// and writes the stored Id to a stream.
		/// </summary>
		public void ReadId (System.IO.Stream stream, int size)
		{
			data_.ReadString (offset_, stream, size);
		}

		public void WriteId (System.IO.Stream stream)
		{
			data_.WriteString (offset_, stream);
		}

		public String SymbolId
		{
			get
			{
				// Id takes the first 8 bytes of the group, so SymbolId starts at +8.
				return data_.GetString (offset_ + 8);
			}
			set
			{
				data_.SetString (offset_ + 8, value);
			}
		}

		public int GetSymbolIdLength ()
		{
			return data_.GetStringLength (offset_ + 8);
		}

		// non-null value only
		public void SetSymbolId (Char[] value, int offset, int count)
		{
			data_.SetString (offset_ + 8, value, offset, count);
		}

		public void GetSymbolId (Char[] value, int offset)
		{
			data_.GetString (offset_ + 8, value, offset);
		}

		public void ReadSymbolId (System.IO.Stream stream, int size)
		{
			data_.ReadString (offset_ + 8, stream, size);
		}

		public void WriteSymbolId (System.IO.Stream stream)
		{
			data_.WriteString (offset_ + 8, stream);
		}

		public DateTime OrigTime
		{
			get
			{
				// OrigTime follows the two 8-byte string slots at +16, and the next field starts 8
				// bytes later at +24.
				return data_.GetDateTime (offset_ + 16);
			}
			set
			{
				data_.SetDateTime (offset_ + 16, value);
			}
		}

		public Int16 BidCount
		{
			get
			{
				// BidCount and AskCount are 2-byte shorts at +24 and +26, and the Entries header
				// follows at +28.
				return data_.GetShort (offset_ + 24);
			}
			set
			{
				data_.SetShort (offset_ + 24, value);
			}
		}

		public Int16 AskCount
		{
			get
			{
				return data_.GetShort (offset_ + 26);
			}
			set
			{
				data_.SetShort (offset_ + 26, value);
			}
		}

		public MarketDataEntryArray Entries
		{
			get
			{
				// The Entries header takes 8 bytes, +28 to +35, ending where IndicativeTick starts
				// at +36. Passing version 0,0 means the MarketDataEntryArray gate passes for any
				// buffer whose minor version is 0 or more.
				var result = new MarketDataEntryArray (data_, offset_ + 28, 0, 0);
				return result;
			}
		}

		public Boolean IndicativeTick
		{
			get
			{
				// IndicativeTick exists only from minor version 2. Older buffers read it as false
				// and drop writes, so callers can use the property without checking the version.
				if (data_.ProtocolMinorVersion < 2)
					return false;
				return data_.GetBool (offset_ + 36);
			}
			set
			{
				if (data_.ProtocolMinorVersion >= 2)
					data_.SetBool (offset_ + 36, value);
			}
		}

		public TickType TickType
		{
			get
			{
				// TickType exists only from minor version 11. With ProtocolMinorVersion 5, for
				// example, IndicativeTick at +36 works, but this getter returns TickType.Normal
				// without reading byte 37, and the setter stores nothing.
				if (data_.ProtocolMinorVersion < 11)
					return TickType.Normal;
				// The 4-byte unsigned value is cast to the enum with no range check, so a number
				// that matches no named member comes through as an unnamed enum value.
				return (TickType) data_.GetUInt (offset_ + 37);
			}
			set
			{
				if (data_.ProtocolMinorVersion >= 11)
					data_.SetUInt (offset_ + 37, (UInt32) value);
			}
		}
	}

	/// <summary>
	/// Optional snapshot held by reference: the 4 bytes at offset_ store the data offset of a
	/// separately allocated 41-byte snapshot group, and 0 means none has been allocated.
	/// </summary>
	public struct MarketDataSnapshotNull
	{
		#region Private

		MessageData data_;
		int offset_;

		#endregion

		public MarketDataSnapshotNull (MessageData data, int offset)
		{
			data_ = data;
			offset_ = offset;
		}

		/// <summary>
		/// Check this before any other member. Every field accessor and Value resolve through
		/// GetDataOffset, which throws when the slot holds 0.
		/// </summary>
		public bool HasValue { get { return data_.GetInt (offset_) != 0; } }

		public MarketDataSnapshot Value
		{
			get
			{
				// Reads the slot once. The MarketDataSnapshot returned keeps that data offset, so
				// later field access through it skips the slot lookup that each member of this
				// struct repeats.
				var result = new MarketDataSnapshot (data_, GetDataOffset ());
				return result;
			}
		}

		public String Id
		{
			get
			{
				// Each accessor re-reads the slot on every call, so a group allocated after this
				// view was created is still found.
				return data_.GetString (GetDataOffset ());
			}
			set
			{
				data_.SetString (GetDataOffset (), value);
			}
		}

		public int GetIdLength ()
		{
			return data_.GetStringLength (GetDataOffset ());
		}

		// non-null value only
		public void SetId (Char[] value, int offset, int count)
		{
			data_.SetString (GetDataOffset (), value, offset, count);
		}

		public void GetId (Char[] value, int offset)
		{
			data_.GetString (GetDataOffset (), value, offset);
		}

		public void ReadId (System.IO.Stream stream, int size)
		{
			data_.ReadString (GetDataOffset (), stream, size);
		}

		public void WriteId (System.IO.Stream stream)
		{
			data_.WriteString (GetDataOffset (), stream);
		}

		public String SymbolId
		{
			get
			{
				return data_.GetString (GetDataOffset () + 8);
			}
			set
			{
				data_.SetString (GetDataOffset () + 8, value);
			}
		}

		public int GetSymbolIdLength ()
		{
			return data_.GetStringLength (GetDataOffset () + 8);
		}

		// non-null value only
		public void SetSymbolId (Char[] value, int offset, int count)
		{
			data_.SetString (GetDataOffset () + 8, value, offset, count);
		}

		public void GetSymbolId (Char[] value, int offset)
		{
			data_.GetString (GetDataOffset () + 8, value, offset);
		}

		public void ReadSymbolId (System.IO.Stream stream, int size)
		{
			data_.ReadString (GetDataOffset () + 8, stream, size);
		}

		public void WriteSymbolId (System.IO.Stream stream)
		{
			data_.WriteString (GetDataOffset () + 8, stream);
		}

		public DateTime OrigTime
		{
			get
			{
				return data_.GetDateTime (GetDataOffset () + 16);
			}
			set
			{
				data_.SetDateTime (GetDataOffset () + 16, value);
			}
		}

		public Int16 BidCount
		{
			get
			{
				return data_.GetShort (GetDataOffset () + 24);
			}
			set
			{
				data_.SetShort (GetDataOffset () + 24, value);
			}
		}

		public Int16 AskCount
		{
			get
			{
				return data_.GetShort (GetDataOffset () + 26);
			}
			set
			{
				data_.SetShort (GetDataOffset () + 26, value);
			}
		}

		public MarketDataEntryArray Entries
		{
			get
			{
				var result = new MarketDataEntryArray (data_, GetDataOffset () + 28, 0, 0);
				return result;
			}
		}

		public Boolean IndicativeTick
		{
			get
			{
				if (data_.ProtocolMinorVersion < 2)
					return false;
				return data_.GetBool (GetDataOffset () + 36);
			}
			set
			{
				if (data_.ProtocolMinorVersion >= 2)
					data_.SetBool (GetDataOffset () + 36, value);
			}
		}

		public TickType TickType
		{
			get
			{
				if (data_.ProtocolMinorVersion < 11)
					return TickType.Normal;
				return (TickType) data_.GetUInt (GetDataOffset () + 37);
			}
			set
			{
				if (data_.ProtocolMinorVersion >= 11)
					data_.SetUInt (GetDataOffset () + 37, (UInt32) value);
			}
		}

		/// <summary>
		/// Dereferences the slot by reading the stored offset and rejecting 0 as an unallocated
		/// group. Each field accessor then adds its displacement to this result, for example +37
		/// for TickType.
		/// </summary>
		private int GetDataOffset ()
		{
			var result = data_.GetInt (offset_);
			if (result == 0)
				throw new Exception ("Group is not allocated");
			return result;
		}
	}

	/// <summary>
	/// View over an inline array of 41-byte MarketDataSnapshot groups. It has the same version
	/// gating as the other arrays, and each item is read directly at its item offset.
	/// </summary>
	public struct MarketDataSnapshotArray
	{
		#region Private

		MessageData data_;
		int offset_;
		int protocolMajorVersion_;
		int protocolMinorVersion_;

		#endregion

		public MarketDataSnapshotArray (MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
		{
			data_ = data;
			offset_ = offset;
			protocolMajorVersion_ = protocolMajorVersion;
			protocolMinorVersion_ = protocolMinorVersion;
		}

		public void Resize (int length)
		{
			// 41 is the full snapshot layout size, ending with the 4-byte TickType at +37. If the
			// snapshot layout grows, this value has to change with it.
			if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
				data_.ResizeArray (offset_, length, 41);
		}

		public int Length
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					return 0;
				return data_.GetArrayLength (offset_);
			}
		}

		public MarketDataSnapshot this [int index]
		{
			get
			{
				// Throws when the array is absent from the buffer's version. Length returns 0 in
				// that case, so callers that check Length first never reach this.
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception ("The array of groups cannot be obtained due to protocol version: MarketDataSnapshot");

				int itemOffset = data_.GetArrayItemOffset (offset_, index);
				var result = new MarketDataSnapshot (data_, itemOffset);
				return result;
			}
		}
	}

	/// <summary>
	/// Array of optional snapshots: each item is a 4-byte slot, and New allocates the 41-byte group
	/// behind a slot.
	/// </summary>
	public struct MarketDataSnapshotNullArray
	{
		#region Private

		MessageData data_;
		int offset_;
		int protocolMajorVersion_;
		int protocolMinorVersion_;

		#endregion

		public MarketDataSnapshotNullArray (MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
		{
			data_ = data;
			offset_ = offset;
			protocolMajorVersion_ = protocolMajorVersion;
			protocolMinorVersion_ = protocolMinorVersion;
		}

		public void Resize (int length)
		{
			if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
				data_.ResizeArray (offset_, length, 4);
		}

		public int Length
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					return 0;
				return data_.GetArrayLength (offset_);
			}
		}

		/// <summary>
		/// Allocates the 41-byte group for slot index and returns a direct view on it. Reading the
		/// same index through the indexer later reaches that group through the slot.
		/// </summary>
		public MarketDataSnapshot New (int index)
		{
			int itemOffset = data_.GetArrayItemOffset (offset_, index);
			// NewGroup receives the slot's offset together with the group size, and it returns
			// where the group's data starts.
			int dataOffset = data_.NewGroup (itemOffset, 41);
			var result = new MarketDataSnapshot (data_, dataOffset);
			return result;
		}

		/// <summary>
		/// Returns the slot view. Its HasValue stays false until the slot is given a nonzero
		/// offset.
		/// </summary>
		public MarketDataSnapshotNull this [int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception ("The array of groups cannot be obtained due to protocol version: MarketDataSnapshot");

				int itemOffset = data_.GetArrayItemOffset (offset_, index);
				var result = new MarketDataSnapshotNull (data_, itemOffset);
				return result;
			}
		}
	}

	/// <summary>
	/// MarketDataReport message view: RequestId string at 8, followed by the Snapshots array header
	/// at 16.
	/// </summary>
	public struct MarketDataReport
	{
		#region Private

		MessageInfo info_;
		MessageData data_;

		#endregion

		/// <summary>
		/// Converts to both Response and Message from the same Info and Data. MarketDataUpdate and
		/// Notification provide only the Message conversion.
		/// </summary>
		public static implicit operator Response (MarketDataReport message)
		{
			return new Response (message.Info, message.Data);
		}
		public static implicit operator Message (MarketDataReport message)
		{
			return new Message (message.Info, message.Data);
		}

		/// <summary>
		/// The int argument is never read. This constructor builds a fresh buffer with the
		/// MarketDataReport descriptor's CreateData, while the other constructor wraps an existing
		/// buffer.
		/// </summary>
		public MarketDataReport (int i)
		{
			info_ = Info.MarketDataReport;
			data_ = Info.MarketDataReport.CreateData ();
		}
		public MarketDataReport (MessageInfo info, MessageData data)
		{
			// Throws when info does not pass Is for MarketDataReport, which is how a generic
			// message is cast to this view. Clone also goes through this check.
			if (!info.Is (Info.MarketDataReport))
				throw new Exception ("Invalid message type cast operation");

			info_ = info;
			data_ = data;
		}

		public String RequestId
		{
			get
			{
				// Message fields start at offset 8: RequestId fills the 8-byte string slot 8 to
				// 15, and Snapshots begins at 16.
				return data_.GetString (8);
			}
			set
			{
				data_.SetString (8, value);
			}
		}

		public int GetRequestIdLength ()
		{
			return data_.GetStringLength (8);
		}

		public void SetRequestId (Char[] value, int offset, int count)
		{
			data_.SetString (8, value, offset, count);
		}

		public void GetRequestId (Char[] value, int offset)
		{
			data_.GetString (8, value, offset);
		}

		public void ReadRequestId (System.IO.Stream stream, int size)
		{
			data_.ReadString (8, stream, size);
		}

		public void WriteRequestId (System.IO.Stream stream)
		{
			data_.WriteString (8, stream);
		}

		public MarketDataSnapshotArray Snapshots
		{
			get
			{
				// Version 0,0 means the array gate passes for a buffer minor version of 0 or more.
				var result = new MarketDataSnapshotArray (data_, 16, 0, 0);
				return result;
			}
		}


		public MessageInfo Info { get { return info_; } }
		public MessageData Data { get { return data_; } }

		/// <summary>
		/// Clones the buffer with data_.Clone and builds a new view over the copy with the same
		/// info, going through the checked constructor.
		/// </summary>
		public MarketDataReport Clone ()
		{
			var data = data_.Clone ();
			var result = new MarketDataReport (info_, data);
			return result;
		}
		/// <summary>
		/// Passes info_.MinSize, the minimum size of this message type, to the buffer's Reset.
		/// </summary>
		public void Reset ()
		{
			data_.Reset (info_.MinSize);
		}
		/// <summary>
		/// The info is passed in so the buffer can be rendered as a MarketDataReport.
		/// </summary>
		public override string ToString ()
		{
			return data_.ToString (info_);
		}
	}

	/// <summary>
	/// MarketDataUpdate message view holding one snapshot directly in the message.
	/// </summary>
	public struct MarketDataUpdate
	{
		#region Private

		MessageInfo info_;
		MessageData data_;

		#endregion

		
		public static implicit operator Message (MarketDataUpdate message)
		{
			return new Message (message.Info, message.Data);
		}

		public MarketDataUpdate (int i)
		{
			info_ = Info.MarketDataUpdate;
			data_ = Info.MarketDataUpdate.CreateData ();
		}
		public MarketDataUpdate (MessageInfo info, MessageData data)
		{
			if (!info.Is (Info.MarketDataUpdate))
				throw new Exception ("Invalid message type cast operation");

			info_ = info;
			data_ = data;
		}

		public MarketDataSnapshot Snapshot
		{
			get
			{
				// The snapshot sits inline at 8 rather than behind a 4-byte slot, so it has no
				// HasValue check. Its 41 bytes span offsets 8 to 48.
				var result = new MarketDataSnapshot (data_, 8);
				return result;
			}
		}


		public MessageInfo Info { get { return info_; } }
		public MessageData Data { get { return data_; } }

		public MarketDataUpdate Clone ()
		{
			var data = data_.Clone ();
			var result = new MarketDataUpdate (info_, data);
			return result;
		}
		public void Reset ()
		{
			data_.Reset (info_.MinSize);
		}
		public override string ToString ()
		{
			return data_.ToString (info_);
		}
	}

	/// <summary>
	/// Array of NotificationType values stored as 4-byte unsigned ints, the item size passed to
	/// ResizeArray.
	/// </summary>
	public struct NotificationTypeArray
	{
		#region Private

		MessageData data_;
		int offset_;
		int protocolMajorVersion_;
		int protocolMinorVersion_;

		#endregion

		public NotificationTypeArray (MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
		{
			data_ = data;
			offset_ = offset;
			protocolMajorVersion_ = protocolMajorVersion;
			protocolMinorVersion_ = protocolMinorVersion;
		}

		public void Resize (int length)
		{
			if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
				data_.ResizeArray (offset_, length, 4);
		}

		public int Length
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					return 0;
				return data_.GetArrayLength (offset_);
			}
		}

		public NotificationType this [int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception ("The array of enums cannot be obtained due to protocol version: NotificationType");

				int itemOffset = data_.GetArrayItemOffset (offset_, index);
				// The cast has no range check, so a stored number that matches no enum member
				// comes back as an unnamed value.
				return (NotificationType) data_.GetUInt (itemOffset);
			}
			set
			{
				// The setter quietly ignores writes when the array is missing from the buffer's
				// version, while the getter throws in the same case.
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					return;

				int itemOffset = data_.GetArrayItemOffset (offset_, index);
				data_.SetUInt (itemOffset, (UInt32) value);
			}
		}
	}

	/// <summary>
	/// Nullable NotificationType items. They also use 4-byte items but go through GetUIntNull and
	/// SetUIntNull, so each item can be empty.
	/// </summary>
	public struct NotificationTypeNullArray
	{
		#region Private

		MessageData data_;
		int offset_;
		int protocolMajorVersion_;
		int protocolMinorVersion_;

		#endregion

		public NotificationTypeNullArray (MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
		{
			data_ = data;
			offset_ = offset;
			protocolMajorVersion_ = protocolMajorVersion;
			protocolMinorVersion_ = protocolMinorVersion;
		}

		public void Resize (int length)
		{
			if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
				data_.ResizeArray (offset_, length, 4);
		}

		public int Length
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					return 0;
				return data_.GetArrayLength (offset_);
			}
		}

		public NotificationType? this [int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception ("The array of enums cannot be obtained due to protocol version: NotificationType");

				int itemOffset = data_.GetArrayItemOffset (offset_, index);
				// GetUIntNull reports an empty item as null, which becomes a null enum; a present
				// number is cast as it is.
				var value = data_.GetUIntNull (itemOffset);
				if (value != null)
					return (NotificationType) value.Value;
				return null;
			}
			set
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					return;

				int itemOffset = data_.GetArrayItemOffset (offset_, index);
				// A null value is handed to SetUIntNull so the item is marked empty instead of
				// storing a number.
				if (value != null)
					data_.SetUIntNull (itemOffset, (UInt32) value.Value);
				else
					data_.SetUIntNull (itemOffset, null);
			}
		}
	}

	/// <summary>
	/// Array of NotificationSeverity values, 4 bytes each. It works the same way as
	/// NotificationTypeArray, including a getter that throws and a setter that ignores writes when
	/// the version is older.
	/// </summary>
	public struct NotificationSeverityArray
	{
		#region Private

		MessageData data_;
		int offset_;
		int protocolMajorVersion_;
		int protocolMinorVersion_;

		#endregion

		public NotificationSeverityArray (MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
		{
			data_ = data;
			offset_ = offset;
			protocolMajorVersion_ = protocolMajorVersion;
			protocolMinorVersion_ = protocolMinorVersion;
		}

		public void Resize (int length)
		{
			if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
				data_.ResizeArray (offset_, length, 4);
		}

		public int Length
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					return 0;
				return data_.GetArrayLength (offset_);
			}
		}

		public NotificationSeverity this [int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception ("The array of enums cannot be obtained due to protocol version: NotificationSeverity");

				int itemOffset = data_.GetArrayItemOffset (offset_, index);
				return (NotificationSeverity) data_.GetUInt (itemOffset);
			}
			set
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					return;

				int itemOffset = data_.GetArrayItemOffset (offset_, index);
				data_.SetUInt (itemOffset, (UInt32) value);
			}
		}
	}

	/// <summary>
	/// Nullable NotificationSeverity items. Null is mapped through GetUIntNull and SetUIntNull, as
	/// in NotificationTypeNullArray.
	/// </summary>
	public struct NotificationSeverityNullArray
	{
		#region Private

		MessageData data_;
		int offset_;
		int protocolMajorVersion_;
		int protocolMinorVersion_;

		#endregion

		public NotificationSeverityNullArray (MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
		{
			data_ = data;
			offset_ = offset;
			protocolMajorVersion_ = protocolMajorVersion;
			protocolMinorVersion_ = protocolMinorVersion;
		}

		public void Resize (int length)
		{
			if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
				data_.ResizeArray (offset_, length, 4);
		}

		public int Length
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					return 0;
				return data_.GetArrayLength (offset_);
			}
		}

		public NotificationSeverity? this [int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception ("The array of enums cannot be obtained due to protocol version: NotificationSeverity");

				int itemOffset = data_.GetArrayItemOffset (offset_, index);
				var value = data_.GetUIntNull (itemOffset);
				if (value != null)
					return (NotificationSeverity) value.Value;
				return null;
			}
			set
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					return;

				int itemOffset = data_.GetArrayItemOffset (offset_, index);
				if (value != null)
					data_.SetUIntNull (itemOffset, (UInt32) value.Value);
				else
					data_.SetUIntNull (itemOffset, null);
			}
		}
	}

	/// <summary>
	/// Notification message view: Id string at 8, Type at 16, Severity at 20 (each a 4-byte
	/// unsigned int) and a nullable Text string at 24.
	/// </summary>
	public struct Notification
	{
		#region Private

		MessageInfo info_;
		MessageData data_;

		#endregion

		
		public static implicit operator Message (Notification message)
		{
			return new Message (message.Info, message.Data);
		}

		public Notification (int i)
		{
			info_ = Info.Notification;
			data_ = Info.Notification.CreateData ();
		}
		public Notification (MessageInfo info, MessageData data)
		{
			if (!info.Is (Info.Notification))
				throw new Exception ("Invalid message type cast operation");

			info_ = info;
			data_ = data;
		}

		public String Id
		{
			get
			{
				return data_.GetString (8);
			}
			set
			{
				data_.SetString (8, value);
			}
		}

		public int GetIdLength ()
		{
			return data_.GetStringLength (8);
		}

		// non-null value only
		public void SetId (Char[] value, int offset, int count)
		{
			data_.SetString (8, value, offset, count);
		}

		public void GetId (Char[] value, int offset)
		{
			data_.GetString (8, value, offset);
		}

		public void ReadId (System.IO.Stream stream, int size)
		{
			data_.ReadString (8, stream, size);
		}

		public void WriteId (System.IO.Stream stream)
		{
			data_.WriteString (8, stream);
		}

		public NotificationType Type
		{
			get
			{
				// Type takes bytes 16 to 19, which is why Severity begins at 20. Neither field is
				// version-gated, unlike the array views.
				return (NotificationType) data_.GetUInt (16);
			}
			set
			{
				data_.SetUInt (16, (UInt32) value);
			}
		}

		public NotificationSeverity Severity
		{
			get
			{
				return (NotificationSeverity) data_.GetUInt (20);
			}
			set
			{
				data_.SetUInt (20, (UInt32) value);
			}
		}

		public String Text
		{
			get
			{
				// Text goes through GetStringNull and SetStringNull, so it can be read or set as
				// null, unlike Id.
				return data_.GetStringNull (24);
			}
			set
			{
				data_.SetStringNull (24, value);
			}
		}

		/// <summary>
		/// Returns null when Text is absent, so test the result before sizing a char array for
		/// GetText.
		/// </summary>
		public int? GetTextLength ()
		{
			return data_.GetStringNullLength (24);
		}

		// non-null value only
		public void SetText (Char[] value, int offset, int count)
		{
			// This overload and the get, read and write accessors below use the plain string calls
			// on offset 24, the same offset the Text property reads and writes with the null-aware
			// calls.
			data_.SetString (24, value, offset, count);
		}

		public void GetText (Char[] value, int offset)
		{
			data_.GetString (24, value, offset);
		}

		public void ReadText (System.IO.Stream stream, int size)
		{
			data_.ReadString (24, stream, size);
		}

		public void WriteText (System.IO.Stream stream)
		{
			data_.WriteString (24, stream);
		}


		public MessageInfo Info { get { return info_; } }
		public MessageData Data { get { return data_; } }

		public Notification Clone ()
		{
			var data = data_.Clone ();
			var result = new Notification (info_, data);
			return result;
		}
		public void Reset ()
		{
			data_.Reset (info_.MinSize);
		}
		public override string ToString ()
		{
			return data_.ToString (info_);
		}
	}

	/// <summary>
	/// Fixed 10-byte group: Id in the 8-byte string slot at +0 and the 2-byte MarketDepth at +8. 8
	/// plus 2 gives the 10 that the symbol entry arrays pass to ResizeArray and NewGroup.
	/// </summary>
	public struct MarketDataSymbolEntry
	{
		#region Private

		MessageData data_;
		int offset_;

		#endregion

		public MarketDataSymbolEntry (MessageData data, int offset)
		{
			data_ = data;
			offset_ = offset;
		}

		public String Id
		{
			get
			{
				return data_.GetString (offset_);
			}
			set
			{
				data_.SetString (offset_, value);
			}
		}

		public int GetIdLength ()
		{
			return data_.GetStringLength (offset_);
		}

		// non-null value only
		public void SetId (Char[] value, int offset, int count)
		{
			data_.SetString (offset_, value, offset, count);
		}

		public void GetId (Char[] value, int offset)
		{
			data_.GetString (offset_, value, offset);
		}

		public void ReadId (System.IO.Stream stream, int size)
		{
			data_.ReadString (offset_, stream, size);
		}

		public void WriteId (System.IO.Stream stream)
		{
			data_.WriteString (offset_, stream);
		}

		public UInt16 MarketDepth
		{
			get
			{
				// MarketDepth is an unsigned 2-byte value, so it ranges from 0 to 65535.
				return data_.GetUShort (offset_ + 8);
			}
			set
			{
				data_.SetUShort (offset_ + 8, value);
			}
		}
	}

	/// <summary>
	/// Optional symbol entry held by reference: the 4 bytes at offset_ store the data offset of a
	/// separately allocated 10-byte group, and 0 means none.
	/// </summary>
	public struct MarketDataSymbolEntryNull
	{
		#region Private

		MessageData data_;
		int offset_;

		#endregion

		public MarketDataSymbolEntryNull (MessageData data, int offset)
		{
			data_ = data;
			offset_ = offset;
		}

		/// <summary>
		/// Test this first, because every other member resolves through GetDataOffset and throws on
		/// an empty slot.
		/// </summary>
		public bool HasValue { get { return data_.GetInt (offset_) != 0; } }

		public MarketDataSymbolEntry Value
		{
			get
			{
				// The view returned keeps the offset it resolved, so later reads through it skip
				// the per-call slot lookup.
				var result = new MarketDataSymbolEntry (data_, GetDataOffset ());
				return result;
			}
		}

		public String Id
		{
			get
			{
				return data_.GetString (GetDataOffset ());
			}
			set
			{
				data_.SetString (GetDataOffset (), value);
			}
		}

		public int GetIdLength ()
		{
			return data_.GetStringLength (GetDataOffset ());
		}

		// non-null value only
		public void SetId (Char[] value, int offset, int count)
		{
			data_.SetString (GetDataOffset (), value, offset, count);
		}

		public void GetId (Char[] value, int offset)
		{
			data_.GetString (GetDataOffset (), value, offset);
		}

		public void ReadId (System.IO.Stream stream, int size)
		{
			data_.ReadString (GetDataOffset (), stream, size);
		}

		public void WriteId (System.IO.Stream stream)
		{
			data_.WriteString (GetDataOffset (), stream);
		}

		public UInt16 MarketDepth
		{
			get
			{
				return data_.GetUShort (GetDataOffset () + 8);
			}
			set
			{
				data_.SetUShort (GetDataOffset () + 8, value);
			}
		}

		/// <summary>
		/// Reads the slot and rejects 0 as an unallocated group. Id is read at the result, and
		/// MarketDepth at the result plus 8.
		/// </summary>
		private int GetDataOffset ()
		{
			var result = data_.GetInt (offset_);
			if (result == 0)
				throw new Exception ("Group is not allocated");
			return result;
		}
	}

	/// <summary>
	/// View over an inline array of 10-byte MarketDataSymbolEntry groups, with the same version
	/// gating as the other array views.
	/// </summary>
	public struct MarketDataSymbolEntryArray
	{
		#region Private

		MessageData data_;
		int offset_;
		int protocolMajorVersion_;
		int protocolMinorVersion_;

		#endregion

		public MarketDataSymbolEntryArray (MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
		{
			data_ = data;
			offset_ = offset;
			protocolMajorVersion_ = protocolMajorVersion;
			protocolMinorVersion_ = protocolMinorVersion;
		}

		public void Resize (int length)
		{
			// 10 matches the symbol entry layout: an 8-byte Id slot plus the 2-byte MarketDepth.
			if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
				data_.ResizeArray (offset_, length, 10);
		}

		public int Length
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					return 0;
				return data_.GetArrayLength (offset_);
			}
		}

		public MarketDataSymbolEntry this [int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception ("The array of groups cannot be obtained due to protocol version: MarketDataSymbolEntry");

				int itemOffset = data_.GetArrayItemOffset (offset_, index);
				var result = new MarketDataSymbolEntry (data_, itemOffset);
				return result;
			}
		}
	}

	/// <summary>
	/// Array of optional symbol entries: each item is a 4-byte slot, and New allocates the 10-byte
	/// group behind a slot.
	/// </summary>
	public struct MarketDataSymbolEntryNullArray
	{
		#region Private

		MessageData data_;
		int offset_;
		int protocolMajorVersion_;
		int protocolMinorVersion_;

		#endregion

		public MarketDataSymbolEntryNullArray (MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
		{
			data_ = data;
			offset_ = offset;
			protocolMajorVersion_ = protocolMajorVersion;
			protocolMinorVersion_ = protocolMinorVersion;
		}

		public void Resize (int length)
		{
			if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
				data_.ResizeArray (offset_, length, 4);
		}

		public int Length
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					return 0;
				return data_.GetArrayLength (offset_);
			}
		}

		public MarketDataSymbolEntry New (int index)
		{
			int itemOffset = data_.GetArrayItemOffset (offset_, index);
			// NewGroup receives the slot offset and the 10-byte group size and returns where the
			// group's data begins. The view returned reads the group directly.
			int dataOffset = data_.NewGroup (itemOffset, 10);
			var result = new MarketDataSymbolEntry (data_, dataOffset);
			return result;
		}

		/// <summary>
		/// Returns the slot view, whose HasValue shows whether a group has been allocated for this
		/// index.
		/// </summary>
		public MarketDataSymbolEntryNull this [int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception ("The array of groups cannot be obtained due to protocol version: MarketDataSymbolEntry");

				int itemOffset = data_.GetArrayItemOffset (offset_, index);
				var result = new MarketDataSymbolEntryNull (data_, itemOffset);
				return result;
			}
		}
	}
}
