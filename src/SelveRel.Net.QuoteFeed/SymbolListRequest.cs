/*
 * Wraps a message descriptor and its MessageData buffer as a typed symbol list request whose
 * properties read and write fixed buffer offsets: Id at 8, Type at 16, Filter at 20 and
 * BatchDownload at 28. Implicit conversions pass the same info and data to a new Request or
 * Message. Fields added in later protocol versions are gated on the buffer's minor version.
 */
using SelveRel.Net.Core;
using System;
using System.IO;

namespace SelveRel.Net.QuoteFeed
{
	public struct SymbolListRequest
	{
		public static implicit operator Request (SymbolListRequest message)
		{
			return new Request (message.Info, message.Data);
		}
		public static implicit operator Message (SymbolListRequest message)
		{
			return new Message (message.Info, message.Data);
		}

		private MessageInfo info_;
		private MessageData data_;

		/// <summary>
		/// The int argument is not read; the descriptor and a new data buffer both come from
		/// Info.SymbolListRequest.
		/// </summary>
		public SymbolListRequest (int i)
		{
			info_ = Info.SymbolListRequest;
			data_ = Info.SymbolListRequest.CreateData ();
		}
		public SymbolListRequest (MessageInfo info, MessageData data)
		{
			if (!info.Is (Info.SymbolListRequest))
			{
				throw new Exception ("Invalid message type cast operation");
			}
			info_ = info;
			data_ = data;
		}

		public string Id { get { return data_.GetString (8); } set { data_.SetString (8, value); } }
		public int GetIdLength () { return data_.GetStringLength (8); }
		public void SetId (char[] value, int offset, int count) { data_.SetString (8, value, offset, count); }
		public void GetId (char[] value, int offset) { data_.GetString (8, value, offset); }
		public void ReadId (Stream stream, int size) { data_.ReadString (8, stream, size); }
		public void WriteId (Stream stream) { data_.WriteString (8, stream); }

		public SymbolListRequestType Type { get { return (SymbolListRequestType)data_.GetUInt (16); } set { data_.SetUInt (16, (uint)value); } }

		/// <summary>
		/// Messages below minor version 32 get a StringArray built with versions 4 and 32; newer
		/// ones get 0 and 0.
		/// </summary>
		public StringArray Filter { get { return (data_.ProtocolMinorVersion < 32) ? new StringArray (data_, 20, 4, 32) : new StringArray (data_, 20, 0, 0); } }

		/// <summary>
		/// Below minor version 36, BatchDownload reads as false and writes are ignored.
		/// </summary>
		public bool BatchDownload { get { return (data_.ProtocolMinorVersion >= 36) ? data_.GetBool (28) : false; } set { if (data_.ProtocolMinorVersion >= 36) data_.SetBool (28, value); } }

		public MessageInfo Info { get { return info_; } }
		public MessageData Data { get { return data_; } }

		public SymbolListRequest Clone ()
		{
			MessageData cdata = data_.Clone ();
			return new SymbolListRequest (info_, cdata);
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
}
