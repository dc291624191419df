/*
 * Reads and writes an array of nullable strings inside a MessageData buffer, with the same version
 * gate as StringArray: a field of a newer minor version than the buffer counts as absent, so
 * Resize and set do nothing and Length is 0.
 */
namespace SelveRel.Net.Core
{
    /// <summary>
    /// Holds only data_ and the field offset. Each element is an eight-byte string slot; a null
    /// element is stored as size 0 and offset 0.
    /// </summary>
    public struct StringNullArray
    {
        private MessageData data_;
        private int offset_;
        private int protocolMajorVersion_;
        private int protocolMinorVersion_;

        public StringNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            data_ = data;
            offset_ = offset;
            protocolMajorVersion_ = protocolMajorVersion;
            protocolMinorVersion_ = protocolMinorVersion;
        }

        public void Resize(int length)
        {
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
                data_.ResizeArray(offset_, length, 8);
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

        public string this[int index]
        {
            get
            {
                // An absent field reads as null for any index, even though its Length is 0, so a
                // caller cannot tell it from a stored null element.
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    return null;
                var i = data_.GetArrayItemOffset(offset_, index);
                return data_.GetStringNull(i);
            }
            set
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    return;
                var i = data_.GetArrayItemOffset(offset_, index);
                data_.SetStringNull(i, value);
            }
        }
    }
}
