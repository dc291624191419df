/*
 * Views an array of nullable SymbolListRequestType values stored in a MessageData buffer, the same
 * enum the request's Type property holds as a single uint. Reads cast a present uint to the enum
 * and return null for an empty element, and writes store the cast value or null. Every member
 * checks that the message's minor protocol version is at least protocolMinorVersion_; otherwise
 * Length is 0, changes are skipped and reads throw.
 */
using SelveRel.Net.Core;
using System;

namespace SelveRel.Net.QuoteFeed
{
	public struct SymbolListRequestTypeNullArray
	{
		private MessageData data_;
		private int offset_;
		private int protocolMajorVersion_;
		private int protocolMinorVersion_;

		public SymbolListRequestTypeNullArray (MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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

		public SymbolListRequestType ? this[int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
				{
					throw new Exception ("The array of enums cannot be obtained due to protocol version: SymbolListRequestType");
				}
				int itemOffset = data_.GetArrayItemOffset (offset_, index);
				uint ? t = data_.GetUIntNull (itemOffset);
				if (t.HasValue)
				{
					return (SymbolListRequestType)t.Value;
				}
				return null;
			}
			set
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
				{
					return;
				}
				int itemOffset = data_.GetArrayItemOffset (offset_, index);
				if (value.HasValue)
				{
					data_.SetUIntNull (itemOffset, (uint) value.Value);
					return;
				}
				data_.SetUIntNull (itemOffset, null);
			}
		}
	}

}
