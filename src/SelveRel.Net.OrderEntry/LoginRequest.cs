/*
 * Typed view over the login request message. Username and Password use the UString accessors at
 * offsets 8 and 16, and DeviceId, AppId and SessionId use the String accessors at 24, 32 and 40,
 * each field 8 bytes after the previous one. AuthMethod at 48 and the nullable AccessToken at 52
 * exist only from protocol minor version 43; below that, reads return defaults and writes are
 * dropped. Each string field has a property plus length, char-array and stream helpers over the
 * same offset.
 */
using System;
using SelveRel.Net.Core;

namespace SelveRel.Net.OrderEntry
{
    public struct LoginRequest
    {
        private MessageInfo info_;
        private MessageData data_;

        public static implicit operator Message(LoginRequest message)
        {
            return new Message(message.Info, message.Data);
        }

        public LoginRequest(int i)
        {
            info_ = SelveRel.Net.OrderEntry.Info.LoginRequest;
            data_ = SelveRel.Net.OrderEntry.Info.LoginRequest.CreateData();
        }

        public LoginRequest(MessageInfo info, MessageData data)
        {
            // Throws for info that is not Info.LoginRequest, so fields are never read through the
            // wrong message type.
            if (!info.Is(SelveRel.Net.OrderEntry.Info.LoginRequest))
                throw new Exception("Invalid message type cast operation");

            info_ = info;
            data_ = data;
        }

        /// <summary>
        /// Username and Password go through the UString accessor family. Each helper for a field
        /// uses the same family as its property.
        /// </summary>
        public String Username
        {
            get { return data_.GetUString(8); }
            set { data_.SetUString(8, value); }
        }

        public int GetUsernameLength()
        {
            return data_.GetUStringLength(8);
        }

        public void SetUsername(Char[] value, int offset, int count)
        {
            data_.SetUString(8, value, offset, count);
        }

        public void GetUsername(Char[] value, int offset)
        {
            data_.GetUString(8, value, offset);
        }

        public void ReadUsername(System.IO.Stream stream, int size)
        {
            data_.ReadUString(8, stream, size);
        }

        public void WriteUsername(System.IO.Stream stream)
        {
            data_.WriteUString(8, stream);
        }

        public String Password
        {
            get { return data_.GetUString(16); }
            set { data_.SetUString(16, value); }
        }

        public int GetPasswordLength()
        {
            return data_.GetUStringLength(16);
        }

        public void SetPassword(Char[] value, int offset, int count)
        {
            data_.SetUString(16, value, offset, count);
        }

        public void GetPassword(Char[] value, int offset)
        {
            data_.GetUString(16, value, offset);
        }

        public void ReadPassword(System.IO.Stream stream, int size)
        {
            data_.ReadUString(16, stream, size);
        }

        public void WritePassword(System.IO.Stream stream)
        {
            data_.WriteUString(16, stream);
        }

        /// <summary>
        /// DeviceId, AppId and SessionId use the String accessor family, unlike the two credential
        /// fields above.
        /// </summary>
        public String DeviceId
        {
            get { return data_.GetString(24); }
            set { data_.SetString(24, value); }
        }

        public int GetDeviceIdLength()
        {
            return data_.GetStringLength(24);
        }

        public void SetDeviceId(Char[] value, int offset, int count)
        {
            data_.SetString(24, value, offset, count);
        }

        public void GetDeviceId(Char[] value, int offset)
        {
            data_.GetString(24, value, offset);
        }

        public void ReadDeviceId(System.IO.Stream stream, int size)
        {
            data_.ReadString(24, stream, size);
        }

        public void WriteDeviceId(System.IO.Stream stream)
        {
            data_.WriteString(24, stream);
        }

        public String AppId
        {
            get { return data_.GetString(32); }
            set { data_.SetString(32, value); }
        }

        public int GetAppIdLength()
        {
            return data_.GetStringLength(32);
        }

        public void SetAppId(Char[] value, int offset, int count)
        {
            data_.SetString(32, value, offset, count);
        }

        public void GetAppId(Char[] value, int offset)
        {
            data_.GetString(32, value, offset);
        }

        public void ReadAppId(System.IO.Stream stream, int size)
        {
            data_.ReadString(32, stream, size);
        }

        public void WriteAppId(System.IO.Stream stream)
        {
            data_.WriteString(32, stream);
        }

        public String SessionId
        {
            get { return data_.GetString(40); }
            set { data_.SetString(40, value); }
        }

        public int GetSessionIdLength()
        {
            return data_.GetStringLength(40);
        }

        public void SetSessionId(Char[] value, int offset, int count)
        {
            data_.SetString(40, value, offset, count);
        }

        public void GetSessionId(Char[] value, int offset)
        {
            data_.GetString(40, value, offset);
        }

        public void ReadSessionId(System.IO.Stream stream, int size)
        {
            data_.ReadString(40, stream, size);
        }

        public void WriteSessionId(System.IO.Stream stream)
        {
            data_.WriteString(40, stream);
        }

        public AuthenticationMethod AuthMethod
        {
            // Below minor version 43 the getter ignores the buffer and reports Credentials, and
            // the setter does nothing. For example, a message at minor 42 with Oauth assigned
            // still reads back Credentials. At 43 the UInt32 at offset 48 is read and cast without
            // a range check.
            get { return data_.ProtocolMinorVersion < 43 ? AuthenticationMethod.Credentials : (AuthenticationMethod)data_.GetUInt(48); }
            set { if (data_.ProtocolMinorVersion >= 43) data_.SetUInt(48, (UInt32)value); }
        }

        public String AccessToken
        {
            // Before version 43 this reads as null and writes are discarded. From 43 it is the
            // nullable string at offset 52, right after the 4-byte AuthMethod.
            get { return data_.ProtocolMinorVersion < 43 ? null : data_.GetUStringNull(52); }
            set { if (data_.ProtocolMinorVersion >= 43) data_.SetUStringNull(52, value); }
        }

        public int? GetAccessTokenLength()
        {
            // Below version 43 this returns 0, not null. From 43 on, the result can be null.
            if (data_.ProtocolMinorVersion < 43)
                return 0;
            return data_.GetUStringNullLength(52);
        }

        /// <summary>
        /// The AccessToken char-array and stream helpers check the version too. Below 43 they do
        /// nothing, so GetAccessToken leaves the caller's array untouched and ReadAccessToken takes
        /// nothing from the stream.
        /// </summary>
        public void SetAccessToken(Char[] value, int offset, int count)
        {
            if (data_.ProtocolMinorVersion >= 43)
                data_.SetUString(52, value, offset, count);
        }

        public void GetAccessToken(Char[] value, int offset)
        {
            if (data_.ProtocolMinorVersion >= 43)
                data_.GetUString(52, value, offset);
        }

        public void ReadAccessToken(System.IO.Stream stream, int size)
        {
            if (data_.ProtocolMinorVersion >= 43)
                data_.ReadUString(52, stream, size);
        }

        public void WriteAccessToken(System.IO.Stream stream)
        {
            if (data_.ProtocolMinorVersion >= 43)
                data_.WriteUString(52, stream);
        }

        public MessageInfo Info => info_;

        public MessageData Data => data_;

        public LoginRequest Clone()
        {
            var d = data_.Clone();
            // The copied data keeps the same info_, so the wrapping constructor's type check
            // passes.
            return new LoginRequest(info_, d);
        }

        public void Reset()
        {
            // The size to reset to comes from info_.MinSize.
            data_.Reset(info_.MinSize);
        }

        public override String ToString()
        {
            return data_.ToString(info_);
        }
    }
}
