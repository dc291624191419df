/*
 * Gives indexed, version-gated access to SlippageType values stored one uint each in a MessageData
 * buffer at offset_. Length and element offsets come from MessageData on every call. When the
 * message's minor protocol version is below protocolMinorVersion_, the array reads as empty and
 * writes are dropped.
 */
using SelveRel.Net.Core;
using System;

namespace SelveRel.Net.QuoteFeed
{
	public struct SlippageTypeArray
	{
		private MessageData data_;
		private int offset_;
		private int protocolMajorVersion_;
		private int protocolMinorVersion_;

		public SlippageTypeArray (MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
		{
			data_ = data;
			offset_ = offset;
			protocolMajorVersion_ = protocolMajorVersion;
			protocolMinorVersion_ = protocolMinorVersion;
		}

		public void Resize (int length)
		{
			if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
			{
				data_.ResizeArray (offset_, length, 4);
			}
		}

		public int Length
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
				{
					return 0;
				}
				return data_.GetArrayLength (offset_);
			}
		}

		public SlippageType this[int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
				{
					// Unlike Length, which returns 0 here, the getter refuses to read.
					throw new Exception ("The array of enums cannot be obtained due to protocol version: SlippageType");
				}
				int itemOffset = data_.GetArrayItemOffset (offset_, index);
				// Enum casts do not validate the stored value.
				return (SlippageType)data_.GetUInt (itemOffset);
			}
			set
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
				{
					return;
				}
				int itemOffset = data_.GetArrayItemOffset (offset_, index);
				data_.SetUInt (itemOffset, (uint)value);
			}
		}
	}

}
