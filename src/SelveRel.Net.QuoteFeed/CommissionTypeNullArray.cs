/*
 * Maps an array of nullable CommissionType values onto a MessageData buffer. Reads go through
 * GetUIntNull and cast any present value to the enum, and writes send either the cast value or
 * null to SetUIntNull. Access is gated by minor protocol version, so for an array added after the
 * message's version Length is 0 and changes are discarded.
 */
using SelveRel.Net.Core;
using System;

namespace SelveRel.Net.QuoteFeed
{
	public struct CommissionTypeNullArray
	{
		private MessageData data_;
		private int offset_;
		private int protocolMajorVersion_;
		private int protocolMinorVersion_;

		public CommissionTypeNullArray (MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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

		public CommissionType ? this[int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
				{
					// Reads are the one operation that fails loudly when the array is absent.
					throw new Exception ("The array of enums cannot be obtained due to protocol version: CommissionType");
				}
				int itemOffset = data_.GetArrayItemOffset (offset_, index);
				uint ? t = data_.GetUIntNull (itemOffset);
				if (t.HasValue)
				{
					return (CommissionType)t.Value;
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
