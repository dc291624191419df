/*
 * Typed views over trade-capture wire messages held in core MessageData buffers. Each message
 * struct pairs a MessageInfo, which names the message type, with the MessageData it reads and
 * writes at fixed byte offsets, and converts implicitly to a core Message. Each enum-array struct
 * addresses an array inside the data by its offset and stores elements as unsigned ints, with
 * nullable variants using the nullable uint accessors. Members that exist only from a given
 * protocol minor version compare it with data_.ProtocolMinorVersion. On older data, reads fall
 * back to a default or a zero length and writes are dropped, while array element reads throw.
 */
namespace SelveRel.Net.TradeCapture
{
    using System;

    /// <summary>
    /// View over an array of AuthenticationMethod values stored at offset_ inside data_.
    /// protocolMinorVersion_ is the minor version the array requires. Every member compares it with
    /// the data's own version before touching the buffer.
    /// </summary>
    public struct AuthenticationMethodArray
    {
        private SelveRel.Net.Core.MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        /// <summary>
        /// Both version arguments default to 0. With minor version 0, the check
        /// protocolMinorVersion_ &gt; data_.ProtocolMinorVersion is false for any non-negative data
        /// version, so the array stays fully accessible.
        /// </summary>
        public AuthenticationMethodArray(SelveRel.Net.Core.MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        /// <summary>
        /// On older data Resize leaves the buffer untouched without reporting it. For example,
        /// protocolMinorVersion_ 20 against data at 19 makes the call do nothing. Otherwise
        /// ResizeArray is given 4, matching the uint each element is read and written as.
        /// </summary>
        public void Resize(int length)
        {
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
            {
                data_.ResizeArray(offset_, length, 4);
            }
        }

        /// <summary>
        /// Length is 0 on older data instead of failing, so a loop bounded by Length never reaches
        /// the throwing indexer there.
        /// </summary>
        public int Length
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    return 0;
                }

                return data_.GetArrayLength(offset_);
            }
        }

        /// <summary>
        /// Reading and writing treat older data differently: the getter throws, while the setter
        /// returns without storing anything.
        /// </summary>
        public AuthenticationMethod this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    throw new System.Exception("The array of enums cannot be obtained due to protocol version: AuthenticationMethod");
                }


                // GetArrayItemOffset turns the element index into the position of that element in
                // the buffer. The uint read there is cast straight to AuthenticationMethod, and an
                // enum cast keeps any number, whether or not it names a declared member.
                var value = data_.GetArrayItemOffset(offset_, index);
                return (AuthenticationMethod)data_.GetUInt(value);
            }
            set
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    return;
                }

                var offset = data_.GetArrayItemOffset(offset_, index);
                data_.SetUInt(offset, (uint)value);
            }
        }
    }

    /// <summary>
    /// Nullable counterpart of AuthenticationMethodArray, with the same version gating, Length and
    /// Resize. Each element may be absent.
    /// </summary>
    public struct AuthenticationMethodNullArray
    {
        private SelveRel.Net.Core.MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public AuthenticationMethodNullArray(SelveRel.Net.Core.MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
            {
                data_.ResizeArray(offset_, length, 4);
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

                return data_.GetArrayLength(offset_);
            }
        }

        public AuthenticationMethod? this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    throw new System.Exception("The array of enums cannot be obtained due to protocol version: AuthenticationMethod");
                }


                var value = data_.GetArrayItemOffset(offset_, index);
                // GetUIntNull yields null for an absent element, which becomes a null
                // AuthenticationMethod. A present value is cast just as in the non-null array.
                var result = data_.GetUIntNull(value);
                if (result != null)
                {
                    return (AuthenticationMethod)result.Value;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    return;
                }

                var offset = data_.GetArrayItemOffset(offset_, index);
                // A null value is written through SetUIntNull(offset, null), so absence
                // round-trips: reading the element back gives null, not a default enum value.
                if (value != null)
                {
                    data_.SetUIntNull(offset, (uint)value.Value);
                }
                else
                {
                    data_.SetUIntNull(offset, null);
                }
            }
        }
    }

    /// <summary>
    /// Login request message. Five string fields sit at offsets 8, 16, 24, 32 and 40, then
    /// AuthMethod is a uint at 48 and AccessToken is at 52. The last two are used only when the
    /// data's protocol minor version is at least 20.
    /// </summary>
    public struct LoginRequest
    {
        private SelveRel.Net.Core.MessageInfo info_;
        private SelveRel.Net.Core.MessageData data_;

        public static implicit operator SelveRel.Net.Core.Message(LoginRequest message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// The int argument is not read. It only selects this constructor, which takes its info
        /// from Info.LoginRequest and builds new data from it.
        /// </summary>
        public LoginRequest(int i)
        {
            info_ = SelveRel.Net.TradeCapture.Info.LoginRequest;
            data_ = SelveRel.Net.TradeCapture.Info.LoginRequest.CreateData();
        }

        /// <summary>
        /// Wraps existing data only after info.Is(Info.LoginRequest) succeeds. Any other message
        /// type throws here, before any field at these offsets is read.
        /// </summary>
        public LoginRequest(SelveRel.Net.Core.MessageInfo info, SelveRel.Net.Core.MessageData data)
        {
            if (!info.Is(SelveRel.Net.TradeCapture.Info.LoginRequest))
            {
                throw new System.Exception("Invalid message type cast operation");
            }
            info_ = info;
            data_ = data;
        }

        /// <summary>
        /// Each string field offers the same set of accessors, all on one fixed offset: the
        /// property, a length query, char-array set and get, and stream read and write.
        /// </summary>
        public string Username
        {
            get
            {
                return data_.GetUString(8);
            }
            set
            {
                data_.SetUString(8, value);
            }
        }

        public int GetUsernameLength()
        {
            return data_.GetUStringLength(8);
        }

        /// <summary>
        /// value, offset and count describe a slice of the caller's char array. For example, offset
        /// 2 and count 5 copy value[2] through value[6] into the Username field at 8.
        /// </summary>
        public void SetUsername(char[] value, int offset, int count)
        {
            data_.SetUString(8, value, offset, count);
        }

        /// <summary>
        /// The field's characters are copied into value starting at index offset. GetUsernameLength
        /// gives the number of chars the array needs to hold past that index.
        /// </summary>
        public void GetUsername(char[] value, int offset)
        {
            data_.GetUString(8, value, offset);
        }

        /// <summary>
        /// size is handed through to ReadUString together with the stream. Both the read and the
        /// write address the same field offset 8.
        /// </summary>
        public void ReadUsername(System.IO.Stream stream, int size)
        {
            data_.ReadUString(8, stream, size);
        }

        public void WriteUsername(System.IO.Stream stream)
        {
            data_.WriteUString(8, stream);
        }

        public string Password
        {
            get
            {
                return data_.GetUString(16);
            }
            set
            {
                data_.SetUString(16, value);
            }
        }

        public int GetPasswordLength()
        {
            return data_.GetUStringLength(16);
        }

        public void SetPassword(char[] value, int offset, int count)
        {
            data_.SetUString(16, value, offset, count);
        }

        public void GetPassword(char[] value, int offset)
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
        /// DeviceId, AppId and SessionId use the String accessor family, while Username and
        /// Password use the UString family.
        /// </summary>
        public string DeviceId
        {
            get
            {
                return data_.GetString(24);
            }
            set
            {
                data_.SetString(24, value);
            }
        }

        public int GetDeviceIdLength()
        {
            return data_.GetStringLength(24);
        }

        public void SetDeviceId(char[] value, int offset, int count)
        {
            data_.SetString(24, value, offset, count);
        }

        public void GetDeviceId(char[] value, int offset)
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

        public string AppId
        {
            get
            {
                return data_.GetString(32);
            }
            set
            {
                data_.SetString(32, value);
            }
        }

        public int GetAppIdLength()
        {
            return data_.GetStringLength(32);
        }

        public void SetAppId(char[] value, int offset, int count)
        {
            data_.SetString(32, value, offset, count);
        }

        public void GetAppId(char[] value, int offset)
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

        public string SessionId
        {
            get
            {
                return data_.GetString(40);
            }
            set
            {
                data_.SetString(40, value);
            }
        }

        public int GetSessionIdLength()
        {
            return data_.GetStringLength(40);
        }

        public void SetSessionId(char[] value, int offset, int count)
        {
            data_.SetString(40, value, offset, count);
        }

        public void GetSessionId(char[] value, int offset)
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

        /// <summary>
        /// Before minor version 20 the field is not read and Credentials is reported instead. For
        /// example, data at version 19 yields Credentials whatever the bytes at 48 hold, and the
        /// setter ignores the assignment.
        /// </summary>
        public AuthenticationMethod AuthMethod
        {
            get
            {
                if (data_.ProtocolMinorVersion < 20)
                {
                    return AuthenticationMethod.Credentials;
                }
                return (AuthenticationMethod)data_.GetUInt(48);
            }
            set
            {
                if (data_.ProtocolMinorVersion >= 20)
                {
                    data_.SetUInt(48, (uint)value);
                }
            }
        }

        /// <summary>
        /// Returns null on data older than version 20. From version 20 it reads a nullable string,
        /// so a null result can come either from the old protocol or from a token that is absent.
        /// </summary>
        public string AccessToken
        {
            get
            {
                if (data_.ProtocolMinorVersion < 20)
                {
                    return null;
                }

                return data_.GetUStringNull(52);
            }
            set
            {
                if (data_.ProtocolMinorVersion >= 20)
                {
                    data_.SetUStringNull(52, value);
                }
            }
        }

        /// <summary>
        /// On data before version 20 the length is 0 rather than null. From version 20 the value
        /// comes from the nullable-length accessor and may be null.
        /// </summary>
        public int? GetAccessTokenLength()
        {
            if (data_.ProtocolMinorVersion < 20)
            {
                return 0;
            }

            return data_.GetUStringNullLength(52);
        }

        /// <summary>
        /// The char-array and stream accessors for the token also do nothing on data older than
        /// version 20, matching the property setter.
        /// </summary>
        public void SetAccessToken(char[] value, int offset, int count)
        {
            if (data_.ProtocolMinorVersion >= 20)
            {
                data_.SetUString(52, value, offset, count);
            }
        }

        public void GetAccessToken(char[] value, int offset)
        {
            if (data_.ProtocolMinorVersion >= 20)
            {
                data_.GetUString(52, value, offset);
            }
        }

        public void ReadAccessToken(System.IO.Stream stream, int size)
        {
            if (data_.ProtocolMinorVersion >= 20)
            {
                data_.ReadUString(52, stream, size);
            }
        }

        public void WriteAccessToken(System.IO.Stream stream)
        {
            if (data_.ProtocolMinorVersion >= 20)
            {
                data_.WriteUString(52, stream);
            }
        }

        public SelveRel.Net.Core.MessageInfo Info
        {
            get { return info_; }
        }

        public SelveRel.Net.Core.MessageData Data
        {
            get { return data_; }
        }

        /// <summary>
        /// Clone takes data_.Clone() and pairs it with the same info_. The constructor's type check
        /// runs again and passes, because info_ has already matched LoginRequest.
        /// </summary>
        public LoginRequest Clone()
        {
            var clonedData = data_.Clone();
            return new LoginRequest(info_, clonedData);
        }

        /// <summary>
        /// Reset passes info_.MinSize to the data, the minimum size recorded for this message type,
        /// so the reset size follows the type description.
        /// </summary>
        public void Reset()
        {
            data_.Reset(info_.MinSize);
        }

        public override string ToString()
        {
            return data_.ToString(info_);
        }
    }

    /// <summary>
    /// Login report with a single TwoFactorLogin bool at offset 8. None of its members check the
    /// protocol version.
    /// </summary>
    public struct LoginReport
    {
        private SelveRel.Net.Core.MessageInfo info_;
        private SelveRel.Net.Core.MessageData data_;

        public static implicit operator SelveRel.Net.Core.Message(LoginReport message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        /// <summary>
        /// As with LoginRequest, the int is not read. Info and fresh data come from
        /// Info.LoginReport.
        /// </summary>
        public LoginReport(int i)
        {
            info_ = SelveRel.Net.TradeCapture.Info.LoginReport;
            data_ = SelveRel.Net.TradeCapture.Info.LoginReport.CreateData();
        }

        /// <summary>
        /// Throws unless info is a LoginReport, so a Message of another type cannot be viewed
        /// through this struct.
        /// </summary>
        public LoginReport(SelveRel.Net.Core.MessageInfo info, SelveRel.Net.Core.MessageData data)
        {
            if (!info.Is(SelveRel.Net.TradeCapture.Info.LoginReport))
            {
                throw new System.Exception("Invalid message type cast operation");
            }
            info_ = info;
            data_ = data;
        }

        public bool TwoFactorLogin
        {
            get
            {
                return data_.GetBool(8);
            }
            set
            {
                data_.SetBool(8, value);
            }
        }

        public SelveRel.Net.Core.MessageInfo Info
        {
            get { return info_; }
        }

        public SelveRel.Net.Core.MessageData Data
        {
            get { return data_; }
        }

        /// <summary>
        /// The cloned data is re-wrapped through the checking constructor with the same info_.
        /// </summary>
        public LoginReport Clone()
        {
            var clonedData = data_.Clone();
            return new LoginReport(info_, clonedData);
        }

        public void Reset()
        {
            data_.Reset(info_.MinSize);
        }

        public override string ToString()
        {
            return data_.ToString(info_);
        }
    }

    /// <summary>
    /// Same layout and version rules as AuthenticationMethodArray, for LoginRejectReason elements
    /// stored as uints.
    /// </summary>
    public struct LoginRejectReasonArray
    {
        private SelveRel.Net.Core.MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public LoginRejectReasonArray(SelveRel.Net.Core.MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
            {
                data_.ResizeArray(offset_, length, 4);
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

                return data_.GetArrayLength(offset_);
            }
        }

        /// <summary>
        /// Example: built with minor version 20 over data at 18, Length is 0, reading element 0
        /// throws, and assigning element 0 is ignored.
        /// </summary>
        public LoginRejectReason this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    throw new System.Exception("The array of enums cannot be obtained due to protocol version: LoginRejectReason");
                }


                var value = data_.GetArrayItemOffset(offset_, index);
                return (LoginRejectReason)data_.GetUInt(value);
            }
            set
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    return;
                }

                var offset = data_.GetArrayItemOffset(offset_, index);
                data_.SetUInt(offset, (uint)value);
            }
        }
    }

    /// <summary>
    /// Nullable LoginRejectReason array. Absent elements are stored and read back as null through
    /// the nullable uint accessors.
    /// </summary>
    public struct LoginRejectReasonNullArray
    {
        private SelveRel.Net.Core.MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public LoginRejectReasonNullArray(SelveRel.Net.Core.MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
            {
                data_.ResizeArray(offset_, length, 4);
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

                return data_.GetArrayLength(offset_);
            }
        }

        public LoginRejectReason? this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    throw new System.Exception("The array of enums cannot be obtained due to protocol version: LoginRejectReason");
                }


                // The index is resolved to a position first, and then the nullable uint there
                // decides between a cast enum value and null.
                var value = data_.GetArrayItemOffset(offset_, index);
                var result = data_.GetUIntNull(value);
                if (result != null)
                {
                    return (LoginRejectReason)result.Value;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    return;
                }

                var offset = data_.GetArrayItemOffset(offset_, index);
                if (value != null)
                {
                    data_.SetUIntNull(offset, (uint)value.Value);
                }
                else
                {
                    data_.SetUIntNull(offset, null);
                }
            }
        }
    }

    /// <summary>
    /// Login reject message: Reason is a uint at offset 8 and Text is at 12. Neither member depends
    /// on the protocol version.
    /// </summary>
    public struct LoginReject
    {
        private SelveRel.Net.Core.MessageInfo info_;
        private SelveRel.Net.Core.MessageData data_;

        public static implicit operator SelveRel.Net.Core.Message(LoginReject message)
        {
            return new SelveRel.Net.Core.Message(message.Info, message.Data);
        }

        public LoginReject(int i)
        {
            info_ = SelveRel.Net.TradeCapture.Info.LoginReject;
            data_ = SelveRel.Net.TradeCapture.Info.LoginReject.CreateData();
        }

        public LoginReject(SelveRel.Net.Core.MessageInfo info, SelveRel.Net.Core.MessageData data)
        {
            if (!info.Is(SelveRel.Net.TradeCapture.Info.LoginReject))
            {
                throw new System.Exception("Invalid message type cast operation");
            }
            info_ = info;
            data_ = data;
        }

        /// <summary>
        /// The stored uint is cast to LoginRejectReason with no range check, so unknown numbers
        /// pass through as undeclared enum values.
        /// </summary>
        public LoginRejectReason Reason
        {
            get
            {
                return (LoginRejectReason)data_.GetUInt(8);
            }
            set
            {
                data_.SetUInt(8, (uint)value);
            }
        }

        public string Text
        {
            get
            {
                return data_.GetUStringNull(12);
            }
            set
            {
                data_.SetUStringNull(12, value);
            }
        }

        /// <summary>
        /// Returns int?, so a null length can come back when Text is absent.
        /// </summary>
        public int? GetTextLength()
        {
            return data_.GetUStringNullLength(12);
        }

        public void SetText(char[] value, int offset, int count)
        {
            data_.SetUString(12, value, offset, count);
        }

        public void GetText(char[] value, int offset)
        {
            data_.GetUString(12, value, offset);
        }

        public void ReadText(System.IO.Stream stream, int size)
        {
            data_.ReadUString(12, stream, size);
        }

        public void WriteText(System.IO.Stream stream)
        {
            data_.WriteUString(12, stream);
        }

        public SelveRel.Net.Core.MessageInfo Info
        {
            get { return info_; }
        }

        public SelveRel.Net.Core.MessageData Data
        {
            get { return data_; }
        }

        /// <summary>
        /// Clone copies through data_.Clone() and keeps info_, so the result is still a LoginReject
        /// view.
        /// </summary>
        public LoginReject Clone()
        {
            var clonedData = data_.Clone();
            return new LoginReject(info_, clonedData);
        }

        public void Reset()
        {
            data_.Reset(info_.MinSize);
        }

        public override string ToString()
        {
            return data_.ToString(info_);
        }
    }

    /// <summary>
    /// LogoutReason array under the same rules. On data older than protocolMinorVersion_, Length is
    /// 0, Resize and the setter do nothing, and the getter throws.
    /// </summary>
    public struct LogoutReasonArray
    {
        private SelveRel.Net.Core.MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public LogoutReasonArray(SelveRel.Net.Core.MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        /// <summary>
        /// The resize passes 4 as the third argument, as all the enum arrays here do, matching
        /// their uint elements.
        /// </summary>
        public void Resize(int length)
        {
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
            {
                data_.ResizeArray(offset_, length, 4);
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

                return data_.GetArrayLength(offset_);
            }
        }

        public LogoutReason this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    throw new System.Exception("The array of enums cannot be obtained due to protocol version: LogoutReason");
                }


                // Element index to buffer position, then a uint read cast to LogoutReason.
                var value = data_.GetArrayItemOffset(offset_, index);
                return (LogoutReason)data_.GetUInt(value);
            }
            set
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    return;
                }

                var offset = data_.GetArrayItemOffset(offset_, index);
                data_.SetUInt(offset, (uint)value);
            }
        }
    }

    /// <summary>
    /// Nullable LogoutReason array. Version gating is the same as LogoutReasonArray, and each
    /// element can hold null.
    /// </summary>
    public struct LogoutReasonNullArray
    {
        private SelveRel.Net.Core.MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public LogoutReasonNullArray(SelveRel.Net.Core.MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
            {
                data_.ResizeArray(offset_, length, 4);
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

                return data_.GetArrayLength(offset_);
            }
        }

        public LogoutReason? this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    throw new System.Exception("The array of enums cannot be obtained due to protocol version: LogoutReason");
                }


                var value = data_.GetArrayItemOffset(offset_, index);
                // A present value becomes a LogoutReason by cast. An absent one returns null
                // instead of a default enum value.
                var result = data_.GetUIntNull(value);
                if (result != null)
                {
                    return (LogoutReason)result.Value;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                {
                    return;
                }

                // The position is resolved before the null check, and SetUIntNull then stores
                // either the uint or absence at that position.
                var offset = data_.GetArrayItemOffset(offset_, index);
                if (value != null)
                {
                    data_.SetUIntNull(offset, (uint)value.Value);
                }
                else
                {
                    data_.SetUIntNull(offset, null);
                }
            }
        }
    }
}
