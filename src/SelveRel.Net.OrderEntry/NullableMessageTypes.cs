namespace SelveRel.Net.OrderEntry
{
	using System;
	using System.IO;
	using SelveRel.Net.Core;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("messagesgen.exe", "10.56.0.326")]
	public struct DividendNull
	{
		private MessageData data_;
		private int offset_;
		public DividendNull(MessageData data, int offset) { data_ = data; offset_ = offset; }
		public bool HasValue { get { return data_.GetInt(offset_) != 0; } }
		public Dividend Value { get { return new Dividend(data_, GetDataOffset()); } }
		public long Id { get { return data_.GetLong(GetDataOffset() + 0); } set { data_.SetLong(GetDataOffset() + 0, value); } }
		public DateTime Time { get { return data_.GetDateTime(GetDataOffset() + 8); } set { data_.SetDateTime(GetDataOffset() + 8, value); } }
		public double GrossRate { get { return data_.GetDouble(GetDataOffset() + 16); } set { data_.SetDouble(GetDataOffset() + 16, value); } }
		public string Symbol { get { return data_.GetString(GetDataOffset() + 24); } set { data_.SetString(GetDataOffset() + 24, value); } }
		public int GetSymbolLength() { return data_.GetStringLength(GetDataOffset() + 24); }
		public void SetSymbol(char[] value, int offset, int count) { data_.SetString(GetDataOffset() + 24, value, offset, count); }
		public void GetSymbol(char[] value, int offset) { data_.GetString(GetDataOffset() + 24, value, offset); }
		public void ReadSymbol(Stream stream, int size) { data_.ReadString(GetDataOffset() + 24, stream, size); }
		public void WriteSymbol(Stream stream) { data_.WriteString(GetDataOffset() + 24, stream); }
		public double? Fee { get { return data_.ProtocolMinorVersion >= 12 ? data_.GetDoubleNull(GetDataOffset() + 32) : null; } set { if (data_.ProtocolMinorVersion >= 12) data_.SetDoubleNull(GetDataOffset() + 32, value); } }
		public string Currency { get { return data_.ProtocolMinorVersion >= 45 ? data_.GetString(GetDataOffset() + 40) : null; } set { if (data_.ProtocolMinorVersion >= 45) data_.SetString(GetDataOffset() + 40, value); } }
		public int GetCurrencyLength() { return data_.ProtocolMinorVersion >= 45 ? data_.GetStringLength(GetDataOffset() + 40) : 0; }
		public void SetCurrency(char[] value, int offset, int count) { if (data_.ProtocolMinorVersion >= 45) data_.SetString(GetDataOffset() + 40, value, offset, count); }
		public void GetCurrency(char[] value, int offset) { if (data_.ProtocolMinorVersion >= 45) data_.GetString(GetDataOffset() + 40, value, offset); }
		public void ReadCurrency(Stream stream, int size) { if (data_.ProtocolMinorVersion >= 45) data_.ReadString(GetDataOffset() + 40, stream, size); }
		public void WriteCurrency(Stream stream) { if (data_.ProtocolMinorVersion >= 45) data_.WriteString(GetDataOffset() + 40, stream); }
		public bool? IsApplied { get { return data_.ProtocolMinorVersion >= 47 ? data_.GetBoolNull(GetDataOffset() + 48) : null; } set { if (data_.ProtocolMinorVersion >= 47) data_.SetBoolNull(GetDataOffset() + 48, value); } }
		private int GetDataOffset() { var value = data_.GetInt(offset_); if (value == 0) throw new Exception("Group is not allocated"); return value; }
	}

	public struct DividendArray
	{
		private MessageData data_;
		private int offset_;
		private int protocolMajorVersion_;
		private int protocolMinorVersion_;
		public DividendArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0) { data_ = data; offset_ = offset; protocolMajorVersion_ = protocolMajorVersion; protocolMinorVersion_ = protocolMinorVersion; }
		public void Resize(int length) { if (protocolMinorVersion_ <= data_.ProtocolMinorVersion) data_.ResizeArray(offset_, length, 49); }
		public int Length { get { return protocolMinorVersion_ <= data_.ProtocolMinorVersion ? data_.GetArrayLength(offset_) : 0; } }
		public Dividend this[int index] { get { if (protocolMinorVersion_ > data_.ProtocolMinorVersion) throw new Exception("The array of groups cannot be obtained due to protocol version: Dividend"); var item = data_.GetArrayItemOffset(offset_, index); return new Dividend(data_, item); } }
	}

	public struct DividendNullArray
	{
		private MessageData data_;
		private int offset_;
		private int protocolMajorVersion_;
		private int protocolMinorVersion_;
		public DividendNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0) { data_ = data; offset_ = offset; protocolMajorVersion_ = protocolMajorVersion; protocolMinorVersion_ = protocolMinorVersion; }
		public void Resize(int length) { if (protocolMinorVersion_ <= data_.ProtocolMinorVersion) data_.ResizeArray(offset_, length, 4); }
		public int Length { get { return protocolMinorVersion_ <= data_.ProtocolMinorVersion ? data_.GetArrayLength(offset_) : 0; } }
		public Dividend New(int index) { var item = data_.GetArrayItemOffset(offset_, index); var data = data_.NewGroup(item, 49); return new Dividend(data_, data); }
		public DividendNull this[int index] { get { if (protocolMinorVersion_ > data_.ProtocolMinorVersion) throw new Exception("The array of groups cannot be obtained due to protocol version: Dividend"); var item = data_.GetArrayItemOffset(offset_, index); return new DividendNull(data_, item); } }
	}

	public struct MergerAndAcquisition
	{
		private MessageData data_;
		private int offset_;
		public MergerAndAcquisition(MessageData data, int offset) { data_ = data; offset_ = offset; }
		public string Id { get { return data_.GetString(offset_ + 0); } set { data_.SetString(offset_ + 0, value); } }
		public int GetIdLength() { return data_.GetStringLength(offset_ + 0); }
		public void SetId(char[] value, int offset, int count) { data_.SetString(offset_ + 0, value, offset, count); }
		public void GetId(char[] value, int offset) { data_.GetString(offset_ + 0, value, offset); }
		public void ReadId(Stream stream, int size) { data_.ReadString(offset_ + 0, stream, size); }
		public void WriteId(Stream stream) { data_.WriteString(offset_ + 0, stream); }
		public PropertiesArray Properties { get { return new PropertiesArray(data_, offset_ + 8); } }
	}

	public struct MergerAndAcquisitionNull
	{
		private MessageData data_;
		private int offset_;
		public MergerAndAcquisitionNull(MessageData data, int offset) { data_ = data; offset_ = offset; }
		public bool HasValue { get { return data_.GetInt(offset_) != 0; } }
		public MergerAndAcquisition Value { get { return new MergerAndAcquisition(data_, GetDataOffset()); } }
		public string Id { get { return data_.GetString(GetDataOffset() + 0); } set { data_.SetString(GetDataOffset() + 0, value); } }
		public int GetIdLength() { return data_.GetStringLength(GetDataOffset() + 0); }
		public void SetId(char[] value, int offset, int count) { data_.SetString(GetDataOffset() + 0, value, offset, count); }
		public void GetId(char[] value, int offset) { data_.GetString(GetDataOffset() + 0, value, offset); }
		public void ReadId(Stream stream, int size) { data_.ReadString(GetDataOffset() + 0, stream, size); }
		public void WriteId(Stream stream) { data_.WriteString(GetDataOffset() + 0, stream); }
		public PropertiesArray Properties { get { return new PropertiesArray(data_, GetDataOffset() + 8); } }
		private int GetDataOffset() { var value = data_.GetInt(offset_); if (value == 0) throw new Exception("Group is not allocated"); return value; }
	}

	public struct MergerAndAcquisitionArray
	{
		private MessageData data_;
		private int offset_;
		private int protocolMajorVersion_;
		private int protocolMinorVersion_;
		public MergerAndAcquisitionArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0) { data_ = data; offset_ = offset; protocolMajorVersion_ = protocolMajorVersion; protocolMinorVersion_ = protocolMinorVersion; }
		public void Resize(int length) { if (protocolMinorVersion_ <= data_.ProtocolMinorVersion) data_.ResizeArray(offset_, length, 16); }
		public int Length { get { return protocolMinorVersion_ <= data_.ProtocolMinorVersion ? data_.GetArrayLength(offset_) : 0; } }
		public MergerAndAcquisition this[int index] { get { if (protocolMinorVersion_ > data_.ProtocolMinorVersion) throw new Exception("The array of groups cannot be obtained due to protocol version: MergerAndAcquisition"); var item = data_.GetArrayItemOffset(offset_, index); return new MergerAndAcquisition(data_, item); } }
	}

	public struct MergerAndAcquisitionNullArray
	{
		private MessageData data_;
		private int offset_;
		private int protocolMajorVersion_;
		private int protocolMinorVersion_;
		public MergerAndAcquisitionNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0) { data_ = data; offset_ = offset; protocolMajorVersion_ = protocolMajorVersion; protocolMinorVersion_ = protocolMinorVersion; }
		public void Resize(int length) { if (protocolMinorVersion_ <= data_.ProtocolMinorVersion) data_.ResizeArray(offset_, length, 4); }
		public int Length { get { return protocolMinorVersion_ <= data_.ProtocolMinorVersion ? data_.GetArrayLength(offset_) : 0; } }
		public MergerAndAcquisition New(int index) { var item = data_.GetArrayItemOffset(offset_, index); var data = data_.NewGroup(item, 16); return new MergerAndAcquisition(data_, data); }
		public MergerAndAcquisitionNull this[int index] { get { if (protocolMinorVersion_ > data_.ProtocolMinorVersion) throw new Exception("The array of groups cannot be obtained due to protocol version: MergerAndAcquisition"); var item = data_.GetArrayItemOffset(offset_, index); return new MergerAndAcquisitionNull(data_, item); } }
	}
}
