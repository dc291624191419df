/*
 * Stores an array of nullable ThrottlingMethod values directly as four-byte unsigned ints in a
 * MessageData. Reads and writes are gated on the message's protocol minor version.
 */
using System;
using SelveRel.Net.Core;


namespace SelveRel.Net.OrderEntry
{
	public struct ThrottlingMethodNullArray
	{
		public ThrottlingMethodNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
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
		/// Reading on an older message throws, while writing on one is ignored without error.
		/// </summary>
		public ThrottlingMethod? this[int index]
		{
			get
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					throw new Exception("The array of enums cannot be obtained due to protocol version: ThrottlingMethod");

				int elementOffset = data_.GetArrayItemOffset(offset_, index);
				// A null from GetUIntNull maps to a null enum; any other value is cast through int
				// to ThrottlingMethod.
				uint? value = data_.GetUIntNull(elementOffset);
				if (value != null)
					return (ThrottlingMethod) (int) value;
				else
					return null;
			}
			set
			{
				if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
					return;

				int elementOffset = data_.GetArrayItemOffset(offset_, index);
				// A null value is passed on to SetUIntNull as null, so the element is stored as
				// absent rather than as a number.
				if (value != null)
					data_.SetUIntNull(elementOffset, (uint) (int) value);
				else
					data_.SetUIntNull(elementOffset, null);
			}
		}

		private MessageData data_;
		private int offset_;
		private int protocolMajorVersion_;
		private int protocolMinorVersion_;
	}
}
