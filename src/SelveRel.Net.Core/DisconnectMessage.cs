/*
 * Disconnect message with id 201. DisconnectMessage is a typed view over a MessageInfo and
 * MessageData pair that converts implicitly to Message; it holds a nullable Text at offset 8 and a
 * Reason at offset 16. DisconnectMessageInfo describes the same two fields and a 20-byte minimum
 * size, and its SupportsReason check gates Reason on the data's core version.
 */
using System;
using System.IO;

namespace SelveRel.Net.Core
{
	internal struct DisconnectMessage
	{
        public static implicit operator Message(DisconnectMessage message)
		{
            return new Message(message.Info, message.Data);
		}

        private MessageInfo info_;
        private MessageData data_;

        public string Text
        {
            get { return data_.GetStringNull(8); }
            set { data_.SetStringNull(8, value); }
        }

        public int? GetTextLength() { return data_.GetStringNullLength(8); }
        public void SetText(char[] value, int offset, int count) { data_.SetString(8, value, offset, count); }
        public void GetText(char[] value, int offset) { data_.GetString(8, value, offset); }
        public void ReadText(Stream stream, int size) { data_.ReadString(8, stream, size);
        }
        public void WriteText(Stream stream) { data_.WriteString(8, stream); }

        /// <summary>
        /// Reason exists only for core versions 1 through 31: with version 0 or 32, the getter
        /// returns Unknown and the setter does nothing.
        /// </summary>
        public ReasonCode Reason
		{
            get
            {
                if (!DisconnectMessageInfo.SupportsReason(data_.CoreVersion))
                    return ReasonCode.Unknown;

                return (ReasonCode)data_.GetUInt(16);
            }
            set
            {
                if (DisconnectMessageInfo.SupportsReason(data_.CoreVersion))
                    data_.SetUInt(16, (uint)value);
            }
		}

        /// <summary>
        /// Starts from fresh data created by the shared Instance.
        /// </summary>
        public DisconnectMessage(int i)
		{
            info_ = DisconnectMessageInfo.Instance;
            data_ = DisconnectMessageInfo.Instance.CreateData();
		}

        public DisconnectMessage(MessageInfo info, MessageData data) { info_ = info; data_ = data; }
        public MessageInfo Info { get { return info_; } }
        public MessageData Data { get { return data_; } }

        public DisconnectMessage Clone()
        {
            MessageData data = data_.Clone();
            return new DisconnectMessage(info_, data);
        }

        public void Reset() { data_.Reset(info_.MinSize); }
        public override string ToString() { return data_.ToString(info_); }
    }

    internal class DisconnectMessageInfo : MessageInfo
    {
        public static EnumInfo DisconnectReasonTypeEnumInfo;

        /// <summary>
        /// The enum info must exist before Instance is built, because the instance constructor
        /// copies it into the Reason field description.
        /// </summary>
        static DisconnectMessageInfo()
        {
            DisconnectReasonTypeEnumInfo = EnumInfo.Create(typeof(ReasonCode));
            Instance = new DisconnectMessageInfo();
        }

        public DisconnectMessageInfo()
        {
            FieldInfo f0 = new FieldInfo(8, "Text", FieldType.String, true, false);
            FieldInfo f1 = new FieldInfo(16, "Reason", FieldType.Enum, false, false);
            f1.EnumInfo = DisconnectReasonTypeEnumInfo;
            // The field metadata uses the same version check as the Reason property.
            f1.CoreVersionResolver = SupportsReason;

            Name = "DisconnectMessage";
            Id = 201;
            // 20 bytes reaches the end of the 4-byte Reason value at offset 16.
            MinSize = 20;
            Fields = new FieldInfo[] { f0, f1 };
        }

        public static bool SupportsReason(int coreVersion)
        {
            return coreVersion >= 1 && coreVersion < 32;
        }

        public static DisconnectMessageInfo Instance;
    }
}
