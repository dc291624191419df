/*
 * Stores a message's fields in one growable byte buffer whose first four bytes hold the used size,
 * and reads and writes typed fields at offsets the caller supplies. Fixed-size values are written
 * in place in little-endian order. Strings, byte arrays, groups and arrays keep a small header at
 * the field offset and put their payload in space appended by AllocateField, which raises the
 * stored size and may swap in a larger array. Nullable variants reserve the all-zero pattern for
 * null, so freshly allocated or cleared space reads back as null. ToString walks MessageInfo field
 * descriptions recursively through AppendFieldString to build a single log line, masking any field
 * named Password.
 */
using System;
using System.Text;
using System.IO;

namespace SelveRel.Net.Core
{
    /// <summary>
    /// Message field data container
    /// </summary>
    public class MessageData
    {
        #region Constructors

        /// <summary>
        /// Runs once before any instance is used. The two encodings are shared by every instance:
        /// ASCII serves String fields and UTF-8 serves UString fields.
        /// </summary>
        static MessageData()
        {
            asciiEncoding_ = new ASCIIEncoding();
            utf8Encoding_ = new UTF8Encoding();
        }
        
        /// <summary>
        /// MessageData constructor
        /// </summary>
        public MessageData()
        {
            // GetCapacity(0) rounds to 0, so this instance starts with a zero-length array and no
            // size header. Any field access, including reading Size, is out of range until Resize
            // gives it room.
            var capacity = GetCapacity(0);
            data_ = new byte[capacity];
        }

        /// <summary>
        /// MessageData constructor
        /// </summary>
        /// <param name="size">Required size</param>
        public MessageData(int size)
        {
            // Capacity is the size rounded up to a multiple of 256, so 40 gives 256 and 300 gives
            // 512. The spare bytes let later AllocateField calls grow in place without copying.
            var capacity = GetCapacity(size);
            data_ = new byte[capacity];
            // Offset 0 holds the used size, and AllocateField hands out space starting at that
            // value. Fixed-position fields must therefore lie within the first size bytes, or
            // appended payloads would overwrite them.
            SetInt(0, size);

            // Both versions start at int.MaxValue. ToString compares each field's minor version
            // against ProtocolMinorVersion, so until a real version is assigned every field passes
            // that check.
            ProtocolMajorVersion = int.MaxValue;
            ProtocolMinorVersion = int.MaxValue;
            CoreVersion = 0;
        }

        /// <summary>
        /// MessageData constructor
        /// </summary>
        /// <param name="data">Initialized data container</param>
        public MessageData(byte[] data)
        {
            // Takes the caller's array as it is, without copying it and without checking its size
            // header. The versions stay at 0 unless set, so ToString then prints only fields whose
            // minor version is 0 or lower.
            data_ = data;
        }

        #endregion

        #region Public types
        #endregion

        #region Public methods

        /// <summary>
        /// Resize data container
        /// </summary>
        /// <param name="size">Required size</param>
        public void Resize(int size)
        {
            // When the buffer already fits, it keeps its bytes and only the size is rewritten.
            // When it is too small, a fresh zeroed array replaces it and the old contents,
            // including the size header, are not carried over.
            if (size > data_.Length)
            {
                var data = new byte[GetCapacity(size)];
                data_ = data;
            }

            // The size is written after any reallocation, so the header lands in the array that
            // data_ now holds.
            SetInt(0, size);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Data container actual size
        /// </summary>
        public int Size { get { return GetInt(0); } }

        /// <summary>
        /// Protocol major version
        /// </summary>
        public int ProtocolMajorVersion
        {
            // Within this class, only Clone reads the major version. ToString filters fields on
            // the minor version and on CoreVersion alone.
            get { return protocolMajorVersion; }
            set { protocolMajorVersion = value; }
        }

        /// <summary>
        /// Protocol minor version
        /// </summary>
        public int ProtocolMinorVersion
        {
            // Compared against each FieldInfo.ProtocolMinorVersion in ToString and
            // AppendFieldString. Fields with a higher minor version are left out of the rendered
            // text, at top level and inside groups.
            get { return protocolMinorVersion; }
            set { protocolMinorVersion = value; }
        }

        /// <summary>
        /// Core version
        /// </summary>
        public int CoreVersion { get; set; }

        #endregion

        #region Field methods

        /// <summary>
        /// Set Bool field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Value</param>
        public void SetBool(int offset, bool value)
        {
            // Writes 1 for true and 0 for false. GetBool treats any nonzero byte as true, so the
            // raw byte 2 that SetBoolNull writes for true also reads as true here.
            data_[offset] = value ? (byte)1 : (byte)0;
        }

        /// <summary>
        /// Get Bool field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public bool GetBool(int offset)
        {
            if (data_[offset] == 0)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Set Bool? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Value</param>
        public void SetBoolNull(int offset, bool? value)
        {
            if (value != null)
            {
                byte rawValue = value.Value ? (byte)2 : (byte)1;
                data_[offset] = rawValue;
            }
            else
                data_[offset] = 0;
        }

        /// <summary>
        /// Get Bool? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public bool? GetBoolNull(int offset)
        {
            // Zero is null and 1 is false; any other byte reads as true. A plain Bool byte of 1,
            // which means true, would therefore read as false here, so the two Bool encodings must
            // not be mixed at one offset.
            var rawValue = data_[offset];
            if (rawValue == 0)
                return null;
            else
                return rawValue == 1 ? false : true;
        }

        /// <summary>
        /// Set Char field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Value</param>
        public void SetChar(int offset, char value)
        {
            // Only the low byte of the char is kept, so this field carries one-byte characters.
            // 'A' (65) is stored as 65, and GetChar widens the byte back without sign extension.
            data_[offset] = (byte)value;
        }

        /// <summary>
        /// Get Char field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public char GetChar(int offset)
        {
            return (char)data_[offset];
        }

        /// <summary>
        /// Set Char? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Value</param>
        public void SetCharNull(int offset, char? value)
        {
            // Stores the low byte plus one so that 0 stays free for null. 'A' is written as 66,
            // and GetCharNull subtracts one to return 65.
            if (value != null)
            {
                byte rawValue = (byte)((byte)value.Value + 1);
                data_[offset] = rawValue;
            }
            else
                data_[offset] = 0;
        }

        /// <summary>
        /// Get Char? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public char? GetCharNull(int offset)
        {
            // Any nonzero byte maps back by subtracting one, so a raw 1 reads as the char with
            // code 0.
            var rawValue = data_[offset];
            if (rawValue == 0)
                return null;
            else
                return (char)(rawValue - 1);
        }

        /// <summary>
        /// Set UChar field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Value</param>
        public void SetUChar(int offset, char value)
        {
            // A UChar takes two bytes, least significant first. The code 0x1234 is stored as 0x34
            // and then 0x12.
            data_[offset    ] = (byte)value;
            data_[offset + 1] = (byte)(value >> 8);
        }

        /// <summary>
        /// Get UChar field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public char GetUChar(int offset)
        {
            // The two bytes are reassembled in an unsigned short so that high code points are not
            // sign-extended before the cast to char.
            ushort result;
            result  =  data_[offset];
            result |= (ushort)(data_[offset + 1] << 8);
            return (char)result;
        }

        /// <summary>
        /// Set UChar? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Value</param>
        public void SetUCharNull(int offset, char? value)
        {
            if (value != null)
            {
                // Adds one to the code so that an all-zero pair stays free for null. Code 0x0041
                // is written as 0x42, 0x00, and GetUCharNull subtracts one again.
                short rawValue = (short)((short)value.Value + 1);
                data_[offset    ] = (byte)rawValue;
                data_[offset + 1] = (byte)(rawValue >> 8);
            }
            else
            {
                data_[offset    ] = 0;
                data_[offset + 1] = 0;
            }
        }

        /// <summary>
        /// Get UChar? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public char? GetUCharNull(int offset)
        {
            // Reads the pair as a short. A zero pair means null; any other value is decremented
            // before the cast back to char.
            short rawValue;
            rawValue  =  data_[offset    ];
            rawValue |= (short)(data_[offset + 1] << 8);

            if (rawValue == 0)
                return null;
            else
                return (char)(rawValue - 1);
        }

        /// <summary>
        /// Set Byte field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Value</param>
        public void SetByte(int offset, byte value)
        {
            data_[offset] = value;
        }

        /// <summary>
        /// Get Byte field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public byte GetByte(int offset)
        {
            return data_[offset];
        }

        /// <summary>
        /// Set Byte? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Value</param>
        public void SetByteNull(int offset, byte? value)
        {
            // Byte values are shifted up by one so that 0 can mean null. The value 0 is stored as
            // 1 and 200 as 201.
            if (value != null)
            {
                byte rawValue = (byte)(value.Value + 1);
                data_[offset] = rawValue;
            }
            else
                data_[offset] = 0;
        }

        /// <summary>
        /// Get Byte? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public byte? GetByteNull(int offset)
        {
            // A raw 1 reads as 0. Every other nonzero raw byte maps back by subtracting one.
            var rawValue = data_[offset];
            if (rawValue == 0)
                return null;
            else
                return (byte)(rawValue - 1);
        }

        /// <summary>
        /// Set SByte field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Value</param>
        public void SetSByte(int offset, sbyte value)
        {
            // The signed value is stored as its two's-complement byte, so -1 becomes 0xFF. The
            // cast in GetSByte restores the sign.
            data_[offset] = (byte)value;
        }

        /// <summary>
        /// Get SByte field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public sbyte GetSByte(int offset)
        {
            return (sbyte)data_[offset];
        }

        /// <summary>
        /// Set SByte? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Value</param>
        public void SetSByteNull(int offset, sbyte? value)
        {
            if (value != null)
            {
                // Adding sbyte.MinValue and truncating to a byte shifts the range: 0 is stored as
                // 128, 5 as 133 and -1 as 127. GetSByteNull subtracts 128 to undo this.
                byte rawValue = (byte)(value.Value + sbyte.MinValue);
                data_[offset] = rawValue;
            }
            else
                data_[offset] = 0;
        }

        /// <summary>
        /// Get SByte? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public sbyte? GetSByteNull(int offset)
        {
            // A raw 0 is null. Otherwise 128 is taken off, so a raw 133 returns 5.
            var rawValue = data_[offset];
            if (rawValue == 0)
                return null;
            else
                return (sbyte)(rawValue - 128);
        }

        /// <summary>
        /// Set Short field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Value</param>
        public void SetShort(int offset, short value)
        {
            // Little-endian, low byte first: 300 is stored as 0x2C, 0x01 and -2 as 0xFE, 0xFF.
            data_[offset    ] = (byte)value;
            data_[offset + 1] = (byte)(value >> 8);
        }

        /// <summary>
        /// Get Short field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public short GetShort(int offset)
        {
            // The high byte is shifted into bits 8 to 15 and cast to short, so 0xFE, 0xFF
            // reassembles as -2.
            short result;
            result  =  data_[offset];
            result |= (short)(data_[offset + 1] << 8);
            return result;
        }

        /// <summary>
        /// Set Short? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Value</param>
        public void SetShortNull(int offset, short? value)
        {
            if (value != null)
            {
                // Subtracting short.MinValue adds 32768, and the cast back to short flips only the
                // sign bit. The value 0 is stored as 0x00, 0x80 and 1 as 0x01, 0x80, which leaves
                // the all-zero pair for null.
                short rawValue = (short)(value.Value - short.MinValue);
                data_[offset    ] = (byte)rawValue;
                data_[offset + 1] = (byte)(rawValue >> 8);
            }
            else
            {
                data_[offset    ] = 0;
                data_[offset + 1] = 0;
            }
        }

        /// <summary>
        /// Get Short? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public short? GetShortNull(int offset)
        {
            // After the null check, adding short.MinValue flips the sign bit back. A raw 0x8000,
            // read as -32768, returns 0.
            short rawValue;
            rawValue  =  data_[offset    ];
            rawValue |= (short)(data_[offset + 1] << 8);

            if (rawValue == 0)
                return null;
            else
                return (short)(rawValue + short.MinValue);
        }

        /// <summary>
        /// Set UShort field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Value</param>
        public void SetUShort(int offset, ushort value)
        {
            // Uses the same little-endian layout as SetShort, applied to an unsigned value.
            data_[offset    ] = (byte)value;
            data_[offset + 1] = (byte)(value >> 8);
        }

        /// <summary>
        /// Get UShort field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public ushort GetUShort(int offset)
        {
            // Uses ushort throughout so that values above 32767 come back unsigned.
            ushort result;
            result  =  data_[offset    ];
            result |= (ushort)(data_[offset + 1] << 8);
            return result;
        }

        /// <summary>
        /// Set UShort? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Value</param>
        public void SetUShortNull(int offset, ushort? value)
        {
            if (value != null)
            {
                // Offset by one so that zero is free for null: 0 is stored as 1 and 1000 as 1001.
                ushort rawValue = (ushort)(value.Value + 1);
                data_[offset    ] = (byte)rawValue;
                data_[offset + 1] = (byte)(rawValue >> 8);
            }
            else
            {
                data_[offset    ] = 0;
                data_[offset + 1] = 0;
            }
        }

        /// <summary>
        /// Get UShort? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public ushort? GetUShortNull(int offset)
        {
            // The value is reassembled before the zero test, because null is only the case where
            // both bytes are zero.
            ushort rawValue;
            rawValue  =  data_[offset    ];
            rawValue |= (ushort)(data_[offset + 1] << 8);

            if (rawValue == 0)
                return null;
            else
                return (ushort)(rawValue - 1);
        }

        /// <summary>
        /// Set Int field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Value</param>
        public void SetInt(int offset, int value)
        {
            // Writes four bytes, least significant first, so 300 is stored as 0x2C, 0x01, 0x00,
            // 0x00. The size header at offset 0 and every string, bytes, group and array header
            // use this same layout.
            data_[offset    ] = (byte)value;
            data_[offset + 1] = (byte)(value >> 8);
            data_[offset + 2] = (byte)(value >> 16);
            data_[offset + 3] = (byte)(value >> 24);
        }

        /// <summary>
        /// Get Int field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public int GetInt(int offset)
        {
            // The fourth byte, shifted by 24, already fills the sign bit. Four 0xFF bytes
            // therefore reassemble as -1 without any extra cast.
            int result;
            result  =  data_[offset    ];
            result |= (int)(data_[offset + 1] << 8);
            result |= (int)(data_[offset + 2] << 16);
            result |= (int)(data_[offset + 3] << 24);
            return result;
        }

        /// <summary>
        /// Set Int? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Value</param>
        public void SetIntNull(int offset, int? value)
        {
            if (value != null)
            {
                // Subtracting int.MinValue flips the sign bit, so 0 is stored as 0x80000000 and 5
                // as 0x80000005. Only the all-zero pattern is left for null.
                int rawValue = value.Value - int.MinValue;
                data_[offset    ] = (byte)rawValue;
                data_[offset + 1] = (byte)(rawValue >> 8);
                data_[offset + 2] = (byte)(rawValue >> 16);
                data_[offset + 3] = (byte)(rawValue >> 24);
            }
            else
            {
                data_[offset    ] = 0;
                data_[offset + 1] = 0;
                data_[offset + 2] = 0;
                data_[offset + 3] = 0;
            }
        }

        /// <summary>
        /// Get Int? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public int? GetIntNull(int offset)
        {
            // After the null check, adding int.MinValue flips the sign bit back, so a raw
            // 0x80000005 returns 5.
            int rawValue;
            rawValue  =  data_[offset    ];
            rawValue |= (int)(data_[offset + 1] << 8);
            rawValue |= (int)(data_[offset + 2] << 16);
            rawValue |= (int)(data_[offset + 3] << 24);

            if (rawValue == 0)
                return null;
            else
                return (int)(rawValue + int.MinValue);
        }

        /// <summary>
        /// Set UInt field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Value</param>
        public void SetUInt(int offset, uint value)
        {
            // AppendFieldString reads Enum and Set fields through GetUInt and GetUIntNull, so
            // those fields share this four-byte layout.
            data_[offset    ] = (byte)value;
            data_[offset + 1] = (byte)(value >> 8);
            data_[offset + 2] = (byte)(value >> 16);
            data_[offset + 3] = (byte)(value >> 24);
        }

        /// <summary>
        /// Get UInt field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public uint GetUInt(int offset)
        {
            uint result;
            result  =  data_[offset    ];
            // Each byte is widened to uint before shifting, so the top byte lands in bits 24 to 31
            // without passing through a signed int.
            result |= (uint)data_[offset + 1] << 8;
            result |= (uint)data_[offset + 2] << 16;
            result |= (uint)data_[offset + 3] << 24;
            return result;
        }

        /// <summary>
        /// Set UInt? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Value</param>
        public void SetUIntNull(int offset, uint? value)
        {
            if (value != null)
            {
                // Stored plus one, so 0 is written as 1 and null as four zero bytes. GetUIntNull
                // subtracts one after the zero check.
                uint rawValue = value.Value + 1;
                data_[offset    ] = (byte)rawValue;
                data_[offset + 1] = (byte)(rawValue >> 8);
                data_[offset + 2] = (byte)(rawValue >> 16);
                data_[offset + 3] = (byte)(rawValue >> 24);
            }
            else
            {
                data_[offset    ] = 0;
                data_[offset + 1] = 0;
                data_[offset + 2] = 0;
                data_[offset + 3] = 0;
            }
        }

        /// <summary>
        /// Get UInt? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public uint? GetUIntNull(int offset)
        {
            uint rawValue;
            rawValue  =  data_[offset    ];
            rawValue |= (uint)data_[offset + 1] << 8;
            rawValue |= (uint)data_[offset + 2] << 16;
            rawValue |= (uint)data_[offset + 3] << 24;

            if (rawValue == 0)
                return null;
            else
                return rawValue - 1;
        }

        /// <summary>
        /// Set Long field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Value</param>
        public void SetLong(int offset, long value)
        {
            // Writes eight bytes, least significant first. Double and DateTime fields reuse this
            // exact byte order.
            data_[offset    ] = (byte)value;
            data_[offset + 1] = (byte)(value >> 8);
            data_[offset + 2] = (byte)(value >> 16);
            data_[offset + 3] = (byte)(value >> 24);
            data_[offset + 4] = (byte)(value >> 32);
            data_[offset + 5] = (byte)(value >> 40);
            data_[offset + 6] = (byte)(value >> 48);
            data_[offset + 7] = (byte)(value >> 56);
        }

        /// <summary>
        /// Get Long field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public long GetLong(int offset)
        {
            // Each byte is cast to long before shifting. Without that cast, the shift would happen
            // on an int, and shifts of 32 or more would not reach the upper four bytes.
            long result;
            result  =  data_[offset    ];
            result |= (long)data_[offset + 1] << 8;
            result |= (long)data_[offset + 2] << 16;
            result |= (long)data_[offset + 3] << 24;
            result |= (long)data_[offset + 4] << 32;
            result |= (long)data_[offset + 5] << 40;
            result |= (long)data_[offset + 6] << 48;
            result |= (long)data_[offset + 7] << 56;
            return result;
        }

        /// <summary>
        /// Set Long? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Value</param>
        public void SetLongNull(int offset, long? value)
        {
            if (value != null)
            {
                // Subtracting long.MinValue flips the sign bit, the 64-bit form of the Int?
                // scheme. The value 0 is stored with only the top byte set to 0x80.
                long rawValue = value.Value - long.MinValue;
                data_[offset    ] = (byte)rawValue;
                data_[offset + 1] = (byte)(rawValue >> 8);
                data_[offset + 2] = (byte)(rawValue >> 16);
                data_[offset + 3] = (byte)(rawValue >> 24);
                data_[offset + 4] = (byte)(rawValue >> 32);
                data_[offset + 5] = (byte)(rawValue >> 40);
                data_[offset + 6] = (byte)(rawValue >> 48);
                data_[offset + 7] = (byte)(rawValue >> 56);
            }
            else
            {
                data_[offset    ] = 0;
                data_[offset + 1] = 0;
                data_[offset + 2] = 0;
                data_[offset + 3] = 0;
                data_[offset + 4] = 0;
                data_[offset + 5] = 0;
                data_[offset + 6] = 0;
                data_[offset + 7] = 0;
            }
        }

        /// <summary>
        /// Get Long? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public long? GetLongNull(int offset)
        {
            // All eight bytes are reassembled before the zero test, because null is only the case
            // where every byte is zero.
            long rawValue;
            rawValue  =  data_[offset    ];
            rawValue |= (long)data_[offset + 1] << 8;
            rawValue |= (long)data_[offset + 2] << 16;
            rawValue |= (long)data_[offset + 3] << 24;
            rawValue |= (long)data_[offset + 4] << 32;
            rawValue |= (long)data_[offset + 5] << 40;
            rawValue |= (long)data_[offset + 6] << 48;
            rawValue |= (long)data_[offset + 7] << 56;

            if (rawValue == 0)
                return null;
            else
                return rawValue + long.MinValue;
        }

        /// <summary>
        /// Set ULong field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Value</param>
        public void SetULong(int offset, ulong value)
        {
            data_[offset    ] = (byte)value;

            data_[offset + 1] = (byte)(value >> 8);
            data_[offset + 2] = (byte)(value >> 16);
            data_[offset + 3] = (byte)(value >> 24);
            data_[offset + 4] = (byte)(value >> 32);
            data_[offset + 5] = (byte)(value >> 40);
            data_[offset + 6] = (byte)(value >> 48);
            data_[offset + 7] = (byte)(value >> 56);
        }

        /// <summary>
        /// Get ULong field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public ulong GetULong(int offset)
        {
            // Uses the same byte order as GetLong, assembled in a ulong so that bit 63 counts as
            // magnitude rather than sign.
            ulong result;
            result  =  data_[offset    ];
            result |= (ulong)data_[offset + 1] << 8;
            result |= (ulong)data_[offset + 2] << 16;
            result |= (ulong)data_[offset + 3] << 24;
            result |= (ulong)data_[offset + 4] << 32;
            result |= (ulong)data_[offset + 5] << 40;
            result |= (ulong)data_[offset + 6] << 48;
            result |= (ulong)data_[offset + 7] << 56;
            return result;
        }

        /// <summary>
        /// Set ULong? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Value</param>
        public void SetULongNull(int offset, ulong? value)
        {
            if (value != null)
            {
                // Offset by one, like UInt?: 0 becomes 1, and null stays eight zero bytes.
                ulong rawValue = value.Value + 1;
                data_[offset    ] = (byte)rawValue;
                data_[offset + 1] = (byte)(rawValue >> 8);
                data_[offset + 2] = (byte)(rawValue >> 16);
                data_[offset + 3] = (byte)(rawValue >> 24);
                data_[offset + 4] = (byte)(rawValue >> 32);
                data_[offset + 5] = (byte)(rawValue >> 40);
                data_[offset + 6] = (byte)(rawValue >> 48);
                data_[offset + 7] = (byte)(rawValue >> 56);
            }
            else
            {
                data_[offset    ] = 0;
                data_[offset + 1] = 0;
                data_[offset + 2] = 0;
                data_[offset + 3] = 0;
                data_[offset + 4] = 0;
                data_[offset + 5] = 0;
                data_[offset + 6] = 0;
                data_[offset + 7] = 0;
            }
        }

        /// <summary>
        /// Get ULong? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public ulong? GetULongNull(int offset)
        {
            ulong rawValue;
            rawValue  =  data_[offset    ];
            rawValue |= (ulong)data_[offset + 1] << 8;
            rawValue |= (ulong)data_[offset + 2] << 16;
            rawValue |= (ulong)data_[offset + 3] << 24;
            rawValue |= (ulong)data_[offset + 4] << 32;
            rawValue |= (ulong)data_[offset + 5] << 40;
            rawValue |= (ulong)data_[offset + 6] << 48;
            rawValue |= (ulong)data_[offset + 7] << 56;

            if (rawValue == 0)
                return null;
            else
                return rawValue - 1;
        }

        /// <summary>
        /// Set Double field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Value</param>
        public void SetDouble(int offset, double value)
        {
            // The IEEE 754 bit pattern is stored as a long in the same byte order, so the value
            // round-trips exactly, including negative zero.
            long longValue = BitConverter.DoubleToInt64Bits(value);
            data_[offset    ] = (byte)longValue;
            data_[offset + 1] = (byte)(longValue >> 8);
            data_[offset + 2] = (byte)(longValue >> 16);
            data_[offset + 3] = (byte)(longValue >> 24);
            data_[offset + 4] = (byte)(longValue >> 32);
            data_[offset + 5] = (byte)(longValue >> 40);
            data_[offset + 6] = (byte)(longValue >> 48);
            data_[offset + 7] = (byte)(longValue >> 56);
        }

        /// <summary>
        /// Get Double field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public double GetDouble(int offset)
        {
            // The bytes are reassembled into the same long that DoubleToInt64Bits produced and
            // reinterpreted without any numeric conversion.
            long longValue;
            longValue  =  data_[offset    ];
            longValue |= (long)data_[offset + 1] << 8;
            longValue |= (long)data_[offset + 2] << 16;
            longValue |= (long)data_[offset + 3] << 24;
            longValue |= (long)data_[offset + 4] << 32;
            longValue |= (long)data_[offset + 5] << 40;
            longValue |= (long)data_[offset + 6] << 48;
            longValue |= (long)data_[offset + 7] << 56;

            return BitConverter.Int64BitsToDouble(longValue);
        }

        /// <summary>
        /// Set Double? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Value</param>
        public void SetDoubleNull(int offset, double? value)
        {
            if (value != null)
            {
                // The bit pattern is complemented before storing because 0.0 has all-zero bits and
                // would otherwise look like null. With the complement, 0.0 is stored as eight 0xFF
                // bytes.
                long longValue = ~BitConverter.DoubleToInt64Bits(value.Value);
                data_[offset    ] = (byte)longValue;
                data_[offset + 1] = (byte)(longValue >> 8);
                data_[offset + 2] = (byte)(longValue >> 16);
                data_[offset + 3] = (byte)(longValue >> 24);
                data_[offset + 4] = (byte)(longValue >> 32);
                data_[offset + 5] = (byte)(longValue >> 40);
                data_[offset + 6] = (byte)(longValue >> 48);
                data_[offset + 7] = (byte)(longValue >> 56);
            }
            else
            {
                data_[offset    ] = 0;
                data_[offset + 1] = 0;
                data_[offset + 2] = 0;
                data_[offset + 3] = 0;
                data_[offset + 4] = 0;
                data_[offset + 5] = 0;
                data_[offset + 6] = 0;
                data_[offset + 7] = 0;
            }
        }

        /// <summary>
        /// Get Double? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public double? GetDoubleNull(int offset)
        {
            // A raw zero means null. Otherwise the complement is undone before the bits become a
            // double again.
            long longValue;
            longValue  =  data_[offset    ];
            longValue |= (long)data_[offset + 1] << 8;
            longValue |= (long)data_[offset + 2] << 16;
            longValue |= (long)data_[offset + 3] << 24;
            longValue |= (long)data_[offset + 4] << 32;
            longValue |= (long)data_[offset + 5] << 40;
            longValue |= (long)data_[offset + 6] << 48;
            longValue |= (long)data_[offset + 7] << 56;

            if (longValue == 0)
                return null;
            else
                return BitConverter.Int64BitsToDouble(~longValue);
        }

        /// <summary>
        /// Set DateTime field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="dateTime">Value</param>
        public void SetDateTime(int offset, DateTime dateTime)
        {
            // Local times are rejected rather than converted. Unspecified times are accepted and
            // their ticks stored unchanged, so they read back as UTC.
            if ((dateTime.Kind != DateTimeKind.Utc) && (dateTime.Kind != DateTimeKind.Unspecified))
                throw new Exception("Invalid date time kind: " + dateTime.Kind);

            // Ticks are stored relative to unixEpoch_. Instants before that constant are stored as
            // negative counts.
            long ticks = dateTime.Ticks - unixEpoch_;
            data_[offset    ] = (byte)ticks;
            data_[offset + 1] = (byte)(ticks >> 8);
            data_[offset + 2] = (byte)(ticks >> 16);
            data_[offset + 3] = (byte)(ticks >> 24);
            data_[offset + 4] = (byte)(ticks >> 32);
            data_[offset + 5] = (byte)(ticks >> 40);
            data_[offset + 6] = (byte)(ticks >> 48);
            data_[offset + 7] = (byte)(ticks >> 56);
        }

        /// <summary>
        /// Get DateTime field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public DateTime GetDateTime(int offset)
        {
            // The eight bytes are reassembled in the same way as GetLong.
            long ticks;
            ticks  =  data_[offset    ];
            ticks |= (long)data_[offset + 1] << 8;
            ticks |= (long)data_[offset + 2] << 16;
            ticks |= (long)data_[offset + 3] << 24;
            ticks |= (long)data_[offset + 4] << 32;
            ticks |= (long)data_[offset + 5] << 40;
            ticks |= (long)data_[offset + 6] << 48;
            ticks |= (long)data_[offset + 7] << 56;

            // The constant is added back, and the result is tagged DateTimeKind.Utc whatever kind
            // was written.
            return new DateTime(ticks + unixEpoch_, DateTimeKind.Utc);
        }

        /// <summary>
        /// Set DateTime? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="dateTime">Value</param>
        public void SetDateTimeNull(int offset, DateTime? dateTime)
        {
            if (dateTime != null)
            {
                // Applies the same kind check as SetDateTime, but only to a non-null value.
                if ((dateTime.Value.Kind != DateTimeKind.Utc) && (dateTime.Value.Kind != DateTimeKind.Unspecified))
                    throw new Exception("Invalid date time kind: " + dateTime.Value.Kind);

                long ticks = dateTime.Value.Ticks - unixEpoch_;
                data_[offset    ] = (byte)ticks;
                data_[offset + 1] = (byte)(ticks >> 8);
                data_[offset + 2] = (byte)(ticks >> 16);
                data_[offset + 3] = (byte)(ticks >> 24);
                data_[offset + 4] = (byte)(ticks >> 32);
                data_[offset + 5] = (byte)(ticks >> 40);
                data_[offset + 6] = (byte)(ticks >> 48);
                data_[offset + 7] = (byte)(ticks >> 56);
            }
            else
            {
                data_[offset    ] = 0;
                data_[offset + 1] = 0;
                data_[offset + 2] = 0;
                data_[offset + 3] = 0;
                data_[offset + 4] = 0;
                data_[offset + 5] = 0;
                data_[offset + 6] = 0;
                data_[offset + 7] = 0;
            }
        }

        /// <summary>
        /// Get DateTime? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public DateTime? GetDateTimeNull(int offset)
        {
            long ticks;
            ticks  =  data_[offset    ];
            ticks |= (long)data_[offset + 1] << 8;
            ticks |= (long)data_[offset + 2] << 16;
            ticks |= (long)data_[offset + 3] << 24;
            ticks |= (long)data_[offset + 4] << 32;
            ticks |= (long)data_[offset + 5] << 40;
            ticks |= (long)data_[offset + 6] << 48;
            ticks |= (long)data_[offset + 7] << 56;

            // Zero is the null marker. Any other count is shifted back by unixEpoch_ and returned
            // as UTC.
            if (ticks == 0)
                return null;
            else
            {
                ticks += unixEpoch_;
                return new DateTime(ticks, DateTimeKind.Utc);
            }
        }

        /// <summary>
        /// Set String field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Value</param>
        public void SetString(int offset, string value)
        {
            // String fields use the shared ASCII encoding, which replaces characters outside the
            // ASCII range with '?' when writing.
            SetString(asciiEncoding_, offset, value);
        }

        /// <summary>
        /// Get String field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public string GetString(int offset)
        {
            // Decodes exactly the stored byte count from the stored payload offset. An unset
            // header of 0, 0 decodes as an empty string.
            return GetString(asciiEncoding_, offset);
        }

        /// <summary>
        /// Get length of String field value, e.g. number of chars
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Length</returns>
        public int GetStringLength(int offset)
        {
            // In ASCII one byte is one char, so this equals the stored byte count.
            return GetStringLength(asciiEncoding_, offset);
        }

        /// <summary>
        /// Set String? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Value</param>
        public void SetStringNull(int offset, string value)
        {
            // Unlike SetString, this accepts null and writes it as a zero header.
            SetStringNull(asciiEncoding_, offset, value);
        }

        /// <summary>
        /// Get String? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public string GetStringNull(int offset)
        {
            // Returns null only for the zero header that a null value produces. An empty string
            // comes back as "".
            return GetStringNull(asciiEncoding_, offset);
        }

        /// <summary>
        /// Get length of String? field value, e.g. number of chars
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public int? GetStringNullLength(int offset)
        {
            // Returns null for a zero header and 0 for an empty, non-null string.
            return GetStringNullLength(asciiEncoding_, offset);
        }

        /// <summary>
        /// Set String field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">String buffer to copy from</param>
        /// <param name="valueOffset">Index in the value string to begin reading from</param>
        /// <param name="valueCount">Required string count</param>
        public void SetString(int offset, char[] value, int valueOffset, int valueCount)
        {
            // Encodes valueCount chars starting at valueOffset. The slice must lie inside value,
            // or the encoder throws before anything is allocated.
            SetString(asciiEncoding_, offset, value, valueOffset, valueCount);
        }

        /// <summary>
        /// Get String field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">String buffer to copy to</param>
        /// <param name="valueOffset">Index in the value string to begin reading into</param>
        public void GetString(int offset, char[] value, int valueOffset)
        {
            // The destination needs room for GetStringLength(offset) chars from valueOffset
            // onward. An empty field writes nothing.
            GetString(asciiEncoding_, offset, value, valueOffset);
        }

        /// <summary>
        /// Read String field data from data stream
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="stream">Opened data stream</param>
        /// <param name="size">String size in bytes</param>
        public void ReadString(int offset, Stream stream, int size)
        {
            // size is a byte count and is clamped to what remains in the stream.
            ReadString(asciiEncoding_, offset, stream, size);
        }

        /// <summary>
        /// Write String field data to data stream
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="stream">Opened data stream</param>
        public void WriteString(int offset, Stream stream)
        {
            // Writes the raw stored bytes with no length prefix. An empty field writes nothing.
            WriteString(asciiEncoding_, offset, stream);
        }

        /// <summary>
        /// Set UString field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Value</param>
        public void SetUString(int offset, string value)
        {
            // UString fields use UTF-8, where one char can take several bytes; "é" is stored as 2
            // bytes.
            SetString(utf8Encoding_, offset, value);
        }

        /// <summary>
        /// Get UString field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public string GetUString(int offset)
        {
            return GetString(utf8Encoding_, offset);
        }

        /// <summary>
        /// Get length of UString field value, e.g. number of chars
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Length</returns>
        public int GetUStringLength(int offset)
        {
            // Counts chars by decoding the stored bytes, so for "é" this returns 1 while the
            // header holds 2.
            return GetStringLength(utf8Encoding_, offset);
        }

        /// <summary>
        /// Set UString? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Value</param>
        public void SetUStringNull(int offset, string value)
        {
            // Like SetStringNull, but with UTF-8. A null value writes the zero header, and "" gets
            // a zero-length payload at a nonzero offset.
            SetStringNull(utf8Encoding_, offset, value);
        }

        /// <summary>
        /// Get UString? field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public string GetUStringNull(int offset)
        {
            // Returns null only for the zero header. Otherwise it decodes the payload as UTF-8.
            return GetStringNull(utf8Encoding_, offset);
        }

        /// <summary>
        /// Get length of UString? field value, e.g. number of chars
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Value</returns>
        public int? GetUStringNullLength(int offset)
        {
            // Reports chars, not bytes. The byte count stays in the header and can be larger.
            return GetStringNullLength(utf8Encoding_, offset);
        }

        /// <summary>
        /// Set UString field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">String buffer to copy from</param>
        /// <param name="valueOffset">Index in the value string to begin reading from</param>
        /// <param name="valueCount">Required string count</param>
        public void SetUString(int offset, char[] value, int valueOffset, int valueCount)
        {
            // Encodes only the given slice as UTF-8. The stored size is its byte count, not
            // valueCount.
            SetString(utf8Encoding_, offset, value, valueOffset, valueCount);
        }

        /// <summary>
        /// Get UString field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">String buffer to copy to</param>
        /// <param name="valueOffset">Index in the value string to begin reading into</param>
        public void GetUString(int offset, char[] value, int valueOffset)
        {
            // Decodes into the caller's array. Size it with GetUStringLength, because the stored
            // byte count can exceed the char count.
            GetString(utf8Encoding_, offset, value, valueOffset);
        }

        /// <summary>
        /// Read UString field data from data stream
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="stream">Opened data stream</param>
        /// <param name="size">String size in bytes</param>
        public void ReadUString(int offset, Stream stream, int size)
        {
            // Stores the stream bytes as they are, without checking that they are valid UTF-8.
            // Invalid bytes surface only when the field is decoded.
            ReadString(utf8Encoding_, offset, stream, size);
        }

        /// <summary>
        /// Write UString field data to data stream
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="stream">Opened data stream</param>
        public void WriteUString(int offset, Stream stream)
        {
            // Copies the stored UTF-8 bytes to the stream unchanged.
            WriteString(utf8Encoding_, offset, stream);
        }

        /// <summary>
        /// Writes an 8-byte header at offset (byte count, then payload offset) and appends the
        /// encoded bytes to the end of the used area. A nonzero payload offset means the field was
        /// already set, so each string field can be written only once until Reset zeroes its
        /// header.
        /// </summary>
        private void SetString(Encoding encoding, int offset, string value)
        {
            if (value == null)
                throw new Exception("String field cannot be null");

            int prevSize   = GetInt(offset);
            int prevOffset = GetInt(offset + 4);

            if (prevOffset != 0)
                throw new Exception("String field is already assigned");

            // The byte count is taken first so that AllocateField reserves exactly that many
            // bytes. With the size at 64, a 5-byte value gets offset 64 and the size becomes 69.
            int valueCount = encoding.GetByteCount(value);
            int newOffset = AllocateField(valueCount);
            SetInt(offset, valueCount);
            SetInt(offset + 4, newOffset);
            // Encodes directly into data_, which is read after AllocateField, so the bytes go into
            // the array that may have just replaced the old one.
            encoding.GetBytes(value, 0, value.Length, data_, newOffset);
        }

        private string GetString(Encoding encoding, int offset)
        {
            int valueSize = GetInt(offset);
            int valueOffset = GetInt(offset + 4);
            return encoding.GetString(data_, valueOffset, valueSize);
        }

        private int GetStringLength(Encoding encoding, int offset)
        {
            int valueSize = GetInt(offset);
            // Returns early for an empty value so that the payload offset is never read.
            if (valueSize == 0)
                return 0;

            int valueOffset = GetInt(offset + 4);
            return encoding.GetCharCount(data_, valueOffset, valueSize);
        }

        /// <summary>
        /// Uses the same layout as SetString. A null value is written as size 0 and offset 0, the
        /// same pattern an untouched zeroed header has.
        /// </summary>
        private void SetStringNull(Encoding encoding, int offset, string value)
        {
            int prevSize   = GetInt(offset);
            int prevOffset = GetInt(offset + 4);
            if (prevOffset != 0)
                throw new Exception("String field is already assigned");

            if (value != null)
            {
                // An empty, non-null string still gets a zero-byte allocation. Its offset is the
                // current used size and so is nonzero, which is what tells "" apart from null on
                // read.
                int valueSize = encoding.GetByteCount(value);
                int valueOffset = AllocateField(valueSize);
                SetInt(offset, valueSize);
                SetInt(offset + 4, valueOffset);
                encoding.GetBytes(value, 0, value.Length, data_, valueOffset);
            }
            else
            {
                SetInt(offset, 0);
                SetInt(offset + 4, 0);
            }
        }

        private string GetStringNull(Encoding encoding, int offset)
        {
            int valueSize   = GetInt(offset);
            int valueOffset = GetInt(offset + 4);
            // Only size 0 together with offset 0 counts as null. "" has size 0 with a nonzero
            // offset and decodes as an empty string.
            if ((valueSize == 0) && (valueOffset == 0))
                return null;
            else
                return encoding.GetString(data_, valueOffset, valueSize);
        }

        private int? GetStringNullLength(Encoding encoding, int offset)
        {
            int valueSize   = GetInt(offset);
            int valueOffset = GetInt(offset + 4);

            if ((valueSize == 0) && (valueOffset == 0))
                return null;
            else
                return encoding.GetCharCount(data_, valueOffset, valueSize);
        }

        private void SetString(Encoding encoding, int offset, char[] value, int valueOffset, int valueCount)
        {
            int prevSize   = GetInt(offset);
            int prevOffset = GetInt(offset + 4);
            if (prevOffset != 0)
                throw new Exception("String field is already assigned");

            // Counts bytes for the requested slice only, then encodes the same slice into the
            // newly allocated space.
            int size = encoding.GetByteCount(value, valueOffset, valueCount);
            int newOffset = AllocateField(size);
            SetInt(offset, size);
            SetInt(offset + 4, newOffset);
            encoding.GetBytes(value, valueOffset, valueCount, data_, newOffset);
        }

        private void GetString(Encoding encoding, int offset, char[] value, int valueOffset)
        {
            int size   = GetInt(offset);
            // A zero size means an empty or unset value, and the destination is left untouched.
            if (size == 0)
                return;

            int dataOffset = GetInt(offset + 4);
            encoding.GetChars(data_, dataOffset, size, value, valueOffset);
        }

        /// <summary>
        /// Copies the field's bytes straight from the stream without decoding them. The same
        /// once-only rule as the other setters applies.
        /// </summary>
        private void ReadString(Encoding encoding, int offset, Stream stream, int size)
        {
            int prevSize   = GetInt(offset);
            int prevOffset = GetInt(offset + 4);
            if (prevOffset != 0)
                throw new Exception("String field is already assigned");

            int valueSize = size;
            // Clamps the request to the bytes left in the stream, so asking for 100 bytes with 30
            // remaining reserves and records 30. The stream must support Length and Position.
            if (stream.Position + size > stream.Length)
                valueSize = (int)(stream.Length - stream.Position);

            int valueOffset = AllocateField(valueSize);
            SetInt(offset, valueSize);
            SetInt(offset + 4, valueOffset);
            stream.Read(data_, valueOffset, valueSize);
        }

        private void WriteString(Encoding encoding, int offset, Stream stream)
        {
            int size   = GetInt(offset);
            if (size == 0)
                return;

            int dataOffset = GetInt(offset + 4);
            // Copies the stored bytes as they are, so the stream receives exactly what ReadString
            // or the setters placed there.
            stream.Write(data_, dataOffset, size);
        }

        /// <summary>
        /// Set a byte array field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Array to copy from</param>
        public void SetBytes(int offset, byte[] value)
        {
            // Byte arrays use the same 8-byte header as strings: length, then payload offset. Null
            // is refused here, and SetBytesNull handles it instead.
            if (value == null)
                throw new Exception("Bytes field cannot be null");

            int prevSize   = GetInt(offset);
            int prevOffset = GetInt(offset + 4);
            if (prevOffset != 0)
                throw new Exception("Bytes field is already assigned");

            int size = value.Length;
            int dataOffset = AllocateField(size);
            SetInt(offset, size);
            SetInt(offset + 4, dataOffset);
            // The value is copied into the buffer, so later changes to the caller's array do not
            // affect the field.
            Copy(data_, dataOffset, value, 0, size);
        }

        /// <summary>
        /// Get a byte array field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Copied bytes array</returns>
        public byte[] GetBytes(int offset)
        {
            int size   = GetInt(offset);
            int dataOffset = GetInt(offset + 4);
            // Validates the header before allocating, so a corrupt length or offset throws instead
            // of reading past the buffer.
            CheckRange(dataOffset, size);
            byte[] value = new byte[size];
            Copy(value, 0, data_, dataOffset, size);
            return value;
        }

        /// <summary>
        /// Get size of a byte array field value, e.g. ==number of bytes
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Size</returns>
        public int GetBytesSize(int offset)
        {
            // Reads only the length word. An unset field reports 0.
            return GetInt(offset);
        }

        /// <summary>
        /// Set a byte array field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Array to copy from</param>
        public void SetBytesNull(int offset, byte[] value)
        {
            int prevSize   = GetInt(offset);
            int prevOffset = GetInt(offset + 4);
            // Shares the once-only rule with SetBytes. Only a nonzero payload offset marks the
            // field as taken, so a null that was already written can be overwritten.
            if (prevOffset != 0)
                throw new Exception("Bytes field is already assigned");

            if (value != null)
            {
                int size = value.Length;
                int dataOffset = AllocateField(size);
                SetInt(offset, size);
                SetInt(offset + 4, dataOffset);
                Copy(data_, dataOffset, value, 0, size);
            }
            else
            {
                SetInt(offset, 0);
                SetInt(offset + 4, 0);
            }
        }

        /// <summary>
        /// Get a byte array field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Copied bytes array</returns>
        public byte[] GetBytesNull(int offset)
        {
            int size = GetInt(offset);
            int dataOffset = GetInt(offset + 4);

            // A header of 0, 0 means null. An empty array set through SetBytesNull has a nonzero
            // offset and returns a zero-length array.
            if ((size == 0) && (dataOffset == 0))
                return null;

            CheckRange(dataOffset, size);
            byte[] value = new byte[size];
            Copy(value, 0, data_, dataOffset, size);
            return value;
        }

        /// <summary>
        /// Get size of a byte array field value, e.g. ==number of bytes
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Size</returns>
        public int? GetBytesNullSize(int offset)
        {
            // Reads both header words so that null (0, 0) can be told apart from an empty array (0
            // and a nonzero offset).
            int size = GetInt(offset);
            int dataOffset = GetInt(offset + 4);

            if ((size == 0) && (dataOffset == 0))
                return null;

            return size;
        }

        /// <summary>
        /// Set a byte array field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Array to copy from</param>
        /// <param name="valueOffset">Index in the value array to begin reading from</param>
        /// <param name="size">Required array size</param>
        public void SetBytes(int offset, byte[] value, int valueOffset, int size)
        {
            int prevSize   = GetInt(offset);
            int prevOffset = GetInt(offset + 4);
            if (prevOffset != 0)
                throw new Exception("Bytes field is already assigned");

            int valueSize = size;
            // Clamps to the bytes available after valueOffset. With valueOffset 6 and size 10 on a
            // 12-byte array, 6 bytes are stored.
            if (valueOffset + size > value.Length)
                valueSize = value.Length - valueOffset;

            int dataOffset = AllocateField(valueSize);
            SetInt(offset, valueSize);
            SetInt(offset + 4, dataOffset);
            Copy(data_, dataOffset, value, valueOffset, valueSize);
        }

        /// <summary>
        /// Get a byte array field value
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="value">Array to copy to</param>
        /// <param name="valueOffset">Index in the value array to begin writing to</param>
        public void GetBytes(int offset, byte[] value, int valueOffset)
        {
            int size   = GetInt(offset);
            // Empty or unset fields copy nothing. Otherwise the destination needs
            // GetBytesSize(offset) free bytes from valueOffset onward.
            if (size == 0)
                return;

            int dataOffset = GetInt(offset + 4);
            Copy(value, valueOffset, data_, dataOffset, size);
        }

        /// <summary>
        /// Read byte array field data from data stream
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="stream">Opened data stream</param>
        /// <param name="count">Size</param>
        public void ReadBytes(int offset, Stream stream, int count)
        {
            int prevSize   = GetInt(offset);
            int prevOffset = GetInt(offset + 4);
            if (prevOffset != 0)
                throw new Exception("Bytes field is already assigned");

            int size = count;
            // Clamped like ReadString: a request for 100 bytes with 30 left in the stream stores
            // 30.
            if (stream.Position + count > stream.Length)
                size = (int)(stream.Length - stream.Position);

            int dataOffset = AllocateField(size);
            SetInt(offset, size);
            SetInt(offset + 4, dataOffset);
            stream.Read(data_, dataOffset, size);
        }

        /// <summary>
        /// Write byte array field data to data stream
        /// </summary>
        /// <param name="offset">Field offset</param>        
        /// <param name="stream">Opened data stream</param>
        public void WriteBytes(int offset, Stream stream)
        {
            int size   = GetInt(offset);
            if (size == 0)
                return;

            int dataOffset = GetInt(offset + 4);
            // Writes the payload with no length prefix. The reader must learn the size some other
            // way, for example from GetBytesSize.
            stream.Write(data_, dataOffset, size);
        }

        /// <summary>
        /// Allocate memory for group field
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="size">Size of the group field</param>
        /// <returns>Allocated group data offset</returns>
        public int NewGroup(int offset, int size)
        {
            // A group slot is a single int holding the group's data offset. Zero means not yet
            // allocated, so each group can be created only once.
            int dataOffset = GetInt(offset);
            if (dataOffset != 0)
                throw new Exception("Group field is already allocated");

            dataOffset = AllocateField(size);
            SetInt(offset, dataOffset);
            // The new block is zeroed because space reused after Reset can still hold old bytes,
            // and zero is the null or unset pattern for every field inside the group.
            Fill(data_, dataOffset, size, 0);

            // The returned offset is the base that group field offsets are added to, which is what
            // AppendFieldString does with baseOffset.
            return dataOffset;
        }

        /// <summary>
        /// Allocate memory for field array
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="length">Array length</param>
        /// <param name="itemSize">Array item size</param>
        public void ResizeArray(int offset, int length, int itemSize)
        {
            // An array header is length followed by chunk offset, like a string header. A nonzero
            // chunk offset means the array was already sized.
            int prevDataOffset = GetInt(offset + 4);
            int prevLength     = GetInt(offset    );
            if (prevDataOffset != 0)
                throw new Exception("Array field is already sized");

            // The chunk holds a 4-byte item size followed by length items, so 3 items of 8 bytes
            // need 4 + 24 = 28 bytes.
            int dataSize = 4 + length * itemSize;
            int newDataOffset = AllocateField(dataSize);
            SetInt(offset, length);
            SetInt(offset + 4, newDataOffset);
            // Zeroing makes every item start as null or unset, and only then is the first word of
            // the chunk overwritten.
            Fill(data_, newDataOffset, dataSize, 0);
            // store item size in the beginning of data chunk
            SetInt(newDataOffset, itemSize);
        }

        /// <summary>
        /// Get array length
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <returns>Array length</returns>
        public int GetArrayLength(int offset)
        {
            // An array that was never sized reads as length 0, so loops over it run zero times.
            return GetInt(offset);
        }

        /// <summary>
        /// Get array item data offset
        /// </summary>
        /// <param name="offset">Field offset</param>
        /// <param name="index">Item index</param>
        /// <returns>Array item data offset</returns>
        public int GetArrayItemOffset(int offset, int index)
        {
            // Every index is checked against the stored length. An array that was never sized has
            // length 0 and rejects all indexes.
            int length = GetInt(offset);
            if (index < 0 || index >= length)
                throw new Exception("Invalid array item index");

            int dataOffset = GetInt(offset + 4);
            // The item-size word and the whole item range are checked, the range in long
            // arithmetic, so a corrupt item size or length cannot point past the buffer.
            CheckRange(dataOffset, 4);
            int itemSize = GetInt(dataOffset);
            int firstItemOffset = dataOffset + 4;
            if (itemSize < 0 || (long)firstItemOffset + (long)length * itemSize > data_.Length)
                throw new Exception("Invalid array field data");

            // Items sit back to back after the size word. With the chunk at 200 and item size 8,
            // index 2 lies at 204 + 16 = 220.
            return firstItemOffset + index * itemSize;
        }

        /// <summary>
        /// Create full data copy
        /// </summary>
        /// <returns>Clone message data</returns>
        public MessageData Clone()
        {
            // Copies only the used size into a fresh array rounded up to 256 bytes. Bytes beyond
            // the size are zero in the copy, and the clone shares no array with this instance.
            int sourceSize = GetInt(0);
            var capacity = GetCapacity(sourceSize);
            byte[] data = new byte[capacity];
            Copy(data, 0, data_, 0, sourceSize);
            var cloneMessage = new MessageData(data);
            // The versions are copied so that the clone passes the same field filters in ToString.
            cloneMessage.ProtocolMajorVersion = ProtocolMajorVersion;
            cloneMessage.ProtocolMinorVersion = ProtocolMinorVersion;
            cloneMessage.CoreVersion = CoreVersion;
            return cloneMessage;
        }

        /// <summary>
        /// Reset data container as empty but preallocated
        /// </summary>
        /// <param name="size">New required size</param>
        public void Reset(int size)
        {
            // Sets the new size and zeroes bytes 8 up to that size, so headers and nullable fields
            // there read as unset again. Bytes beyond the size keep old contents, which is why
            // NewGroup and ResizeArray zero their own blocks. A size below 8 zeroes nothing.
            SetInt(0, size);
            Fill(data_, 8, size - 8, 0);
        }

        /// <summary>
        /// Data container
        /// </summary>
        public byte[] Data
        {
            // Returns the live array, not a copy. Its length is the capacity while the used part
            // is Size, and any later allocation can replace it, so a held reference may go stale.
            get { return data_; }
        }

        /// <summary>
        /// Create string representation for the message data
        /// </summary>
        /// <param name="info">Message info</param>
        /// <returns>String representation</returns>
        public string ToString(MessageInfo info)
        {
            // The result is the message name, then " :", then one " name=value" entry per printed
            // field in field order, such as "Name : Qty=5 Side=Buy".
            var stringBuilder = new StringBuilder();

            stringBuilder.Append(info.Name);
            stringBuilder.Append(" :");

            for (int i = 0; i < info.Fields.Length; ++i)
            {
                var fieldInfo = info.Fields[i];

                // Fields whose minor version is above this message's minor version are left out.
                if (fieldInfo.ProtocolMinorVersion > ProtocolMinorVersion)
                    continue;

                // A field with a CoreVersion resolver is printed only when the resolver accepts
                // this message's CoreVersion. Fields nested in groups are filtered by minor
                // version only.
                if (fieldInfo.CoreVersionResolver != null && !fieldInfo.CoreVersionResolver(CoreVersion))
                    continue;

                // Top-level fields start from base offset 0 with an empty name prefix.
                AppendFieldString(stringBuilder, fieldInfo, "", 0);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Bump allocation at the end of the used area: the old size is returned as the block
        /// offset, and the size grows by newSize. When the end passes the capacity, a new array
        /// sized to the next multiple of 256 takes over, so a size of 250 plus 20 gives 270 and a
        /// 512-byte array.
        /// </summary>
        private int AllocateField(int newSize)
        {
            var offset = GetInt(0);

            var newOffset = offset + newSize;

            if (newOffset > data_.Length)
            {
                var data = new byte[GetCapacity(newOffset)];
                // Only bytes up to the old size are copied. The rest of the new array is zero.
                Copy(data, 0, data_, 0, offset);
                data_ = data;
            }

            // The size header is written after any swap, so it lands in the current array.
            SetInt(0, newOffset);

            return offset;
        }

        /// <summary>
        /// Appends one field, or every element of a repeatable field, as " name=value". baseOffset
        /// is the start of the enclosing block, and baseName is the dotted or indexed prefix built
        /// for nested groups, such as "Legs[1].".
        /// </summary>
        private void AppendFieldString(StringBuilder stringBuilder, FieldInfo fieldInfo, string baseName, int baseOffset)
        {
            // protect password from appearing in logs
            if (fieldInfo.Name == "Password")
            {
                // Matching is on the field name alone, at any nesting depth, and the value is
                // never read.
                stringBuilder.AppendFormat(" {0}=*", baseName + fieldInfo.Name);
                return;
            }

            // Each type has four layouts. Repeatable fields are arrays read through
            // GetArrayItemOffset; optional ones use the nullable getter and print nothing when
            // null; plain ones are read at baseOffset plus the field offset.
            switch (fieldInfo.Type)
            {
                // A Bool prints as True or False. Plain items use GetBool, and optional items use
                // the three-state GetBoolNull.
                case FieldType.Bool:
                    if (fieldInfo.Repeatable)
                    {
                        if (fieldInfo.Optional)
                        {
                            // In an optional repeatable field each item is its own nullable slot.
                            // Null items are skipped, and the rest keep their original index in
                            // the output, so gaps can appear.
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                var value = GetBoolNull(itemOffset);
                                if (value != null)
                                    stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, value.Value);
                            }
                        }
                        else
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, GetBool(itemOffset));
                            }
                        }
                    }
                    else
                    {
                        if (fieldInfo.Optional)
                        {
                            var value = GetBoolNull(baseOffset + fieldInfo.Offset);
                            if (value != null)
                                stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, value.Value);
                        }
                        else
                            stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, GetBool(baseOffset + fieldInfo.Offset));
                    }
                    break;

                // A Char prints as the character itself, not as its code.
                case FieldType.Char:
                    if (fieldInfo.Repeatable)
                    {
                        if (fieldInfo.Optional)
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                var value = GetCharNull(itemOffset);
                                if (value != null)
                                    stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, value.Value);
                            }
                        }
                        else
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, GetChar(itemOffset));
                            }
                        }
                    }
                    else
                    {
                        if (fieldInfo.Optional)
                        {
                            var value = GetCharNull(baseOffset + fieldInfo.Offset);
                            if (value != null)
                                stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, value.Value);
                        }
                        else
                            stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, GetChar(baseOffset + fieldInfo.Offset));
                    }
                    break;

                // UChar items take two bytes each and print as characters.
                case FieldType.UChar:
                    if (fieldInfo.Repeatable)
                    {
                        if (fieldInfo.Optional)
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                var value = GetUCharNull(itemOffset);
                                if (value != null)
                                    stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, value.Value);
                            }
                        }
                        else
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, GetUChar(itemOffset));
                            }
                        }
                    }
                    else
                    {
                        if (fieldInfo.Optional)
                        {
                            var value = GetUCharNull(baseOffset + fieldInfo.Offset);
                            if (value != null)
                                stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, value.Value);
                        }
                        else
                            stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, GetUChar(baseOffset + fieldInfo.Offset));
                    }
                    break;

                // A Byte prints in decimal. The optional form subtracts the stored offset of one
                // before printing.
                case FieldType.Byte:
                    if (fieldInfo.Repeatable)
                    {
                        if (fieldInfo.Optional)
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                var value = GetByteNull(itemOffset);
                                if (value != null)
                                    stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, value.Value);
                            }
                        }
                        else
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, GetByte(itemOffset));
                            }
                        }
                    }
                    else
                    {
                        if (fieldInfo.Optional)
                        {
                            var value = GetByteNull(baseOffset + fieldInfo.Offset);
                            if (value != null)
                                stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, value.Value);
                        }
                        else
                            stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, GetByte(baseOffset + fieldInfo.Offset));
                    }
                    break;

                // An SByte prints as a signed decimal, undoing the 128 shift for optional fields.
                case FieldType.SByte:
                    if (fieldInfo.Repeatable)
                    {
                        if (fieldInfo.Optional)
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                var value = GetSByteNull(itemOffset);
                                if (value != null)
                                    stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, value.Value);
                            }
                        }
                        else
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, GetSByte(itemOffset));
                            }
                        }
                    }
                    else
                    {
                        if (fieldInfo.Optional)
                        {
                            var value = GetSByteNull(baseOffset + fieldInfo.Offset);
                            if (value != null)
                                stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, value.Value);
                        }
                        else
                            stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, GetSByte(baseOffset + fieldInfo.Offset));
                    }
                    break;

                // A Short prints as a signed decimal. The optional form flips the stored sign bit
                // back first.
                case FieldType.Short:
                    if (fieldInfo.Repeatable)
                    {
                        if (fieldInfo.Optional)
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                var value = GetShortNull(itemOffset);
                                if (value != null)
                                    stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, value.Value);
                            }
                        }
                        else
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, GetShort(itemOffset));
                            }
                        }
                    }
                    else
                    {
                        if (fieldInfo.Optional)
                        {
                            var value = GetShortNull(baseOffset + fieldInfo.Offset);
                            if (value != null)
                                stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, value.Value);
                        }
                        else
                            stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, GetShort(baseOffset + fieldInfo.Offset));
                    }
                    break;

                // A UShort prints as an unsigned decimal.
                case FieldType.UShort:
                    if (fieldInfo.Repeatable)
                    {
                        if (fieldInfo.Optional)
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                var value = GetUShortNull(itemOffset);
                                if (value != null)
                                    stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, value.Value);
                            }
                        }
                        else
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, GetUShort(itemOffset));
                            }
                        }
                    }
                    else
                    {
                        if (fieldInfo.Optional)
                        {
                            var value = GetUShortNull(baseOffset + fieldInfo.Offset);
                            if (value != null)
                                stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, value.Value);
                        }
                        else
                            stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, GetUShort(baseOffset + fieldInfo.Offset));
                    }
                    break;

                // An Int prints as a signed decimal read from four little-endian bytes.
                case FieldType.Int:
                    if (fieldInfo.Repeatable)
                    {
                        if (fieldInfo.Optional)
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                var value = GetIntNull(itemOffset);
                                if (value != null)
                                    stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, value.Value);
                            }
                        }
                        else
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, GetInt(itemOffset));
                            }
                        }
                    }
                    else
                    {
                        if (fieldInfo.Optional)
                        {
                            var value = GetIntNull(baseOffset + fieldInfo.Offset);
                            if (value != null)
                                stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, value.Value);
                        }
                        else
                            stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, GetInt(baseOffset + fieldInfo.Offset));
                    }
                    break;

                // A UInt prints as an unsigned decimal. The optional form subtracts the stored
                // offset of one.
                case FieldType.UInt:
                    if (fieldInfo.Repeatable)
                    {
                        if (fieldInfo.Optional)
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                var value = GetUIntNull(itemOffset);
                                if (value != null)
                                    stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, value.Value);
                            }
                        }
                        else
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, GetUInt(itemOffset));
                            }
                        }
                    }
                    else
                    {
                        if (fieldInfo.Optional)
                        {
                            var value = GetUIntNull(baseOffset + fieldInfo.Offset);
                            if (value != null)
                                stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, value.Value);
                        }
                        else
                            stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, GetUInt(baseOffset + fieldInfo.Offset));
                    }
                    break;

                // A Long is read from eight bytes. The optional form undoes the sign-bit flip.
                case FieldType.Long:
                    if (fieldInfo.Repeatable)
                    {
                        if (fieldInfo.Optional)
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                var value = GetLongNull(itemOffset);
                                if (value != null)
                                    stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, value.Value);
                            }
                        }
                        else
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, GetLong(itemOffset));
                            }
                        }
                    }
                    else
                    {
                        if (fieldInfo.Optional)
                        {
                            var value = GetLongNull(baseOffset + fieldInfo.Offset);
                            if (value != null)
                                stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, value.Value);
                        }
                        else
                            stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, GetLong(baseOffset + fieldInfo.Offset));
                    }
                    break;

                // A ULong prints unsigned, including values above long.MaxValue.
                case FieldType.ULong:
                    if (fieldInfo.Repeatable)
                    {
                        if (fieldInfo.Optional)
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                var value = GetULongNull(itemOffset);
                                if (value != null)
                                    stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, value.Value);
                            }
                        }
                        else
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, GetULong(itemOffset));
                            }
                        }
                    }
                    else
                    {
                        if (fieldInfo.Optional)
                        {
                            var value = GetULongNull(baseOffset + fieldInfo.Offset);
                            if (value != null)
                                stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, value.Value);
                        }
                        else
                            stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, GetULong(baseOffset + fieldInfo.Offset));
                    }
                    break;

                // AppendFormat formats doubles with the current culture, so the decimal separator
                // depends on the thread's culture.
                case FieldType.Double:
                    if (fieldInfo.Repeatable)
                    {
                        if (fieldInfo.Optional)
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                var value = GetDoubleNull(itemOffset);
                                if (value != null)
                                    stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, value.Value);
                            }
                        }
                        else
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, GetDouble(itemOffset));
                            }
                        }
                    }
                    else
                    {
                        if (fieldInfo.Optional)
                        {
                            var value = GetDoubleNull(baseOffset + fieldInfo.Offset);
                            if (value != null)
                                stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, value.Value);
                        }
                        else
                            stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, GetDouble(baseOffset + fieldInfo.Offset));
                    }
                    break;

                // Dates are read back as UTC and formatted by Common.DateTimeToString.
                case FieldType.DateTime:
                    if (fieldInfo.Repeatable)
                    {
                        if (fieldInfo.Optional)
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                var value = GetDateTimeNull(itemOffset);
                                if (value != null)
                                    stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, Common.DateTimeToString(value.Value));
                            }
                        }
                        else
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                var dateTime = GetDateTime(itemOffset);
                                stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, Common.DateTimeToString(dateTime));
                            }
                        }
                    }
                    else
                    {
                        if (fieldInfo.Optional)
                        {
                            var value = GetDateTimeNull(baseOffset + fieldInfo.Offset);
                            if (value != null)
                                stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, Common.DateTimeToString(value.Value));
                        }
                        else
                        {
                            var dateTime = GetDateTime(baseOffset + fieldInfo.Offset);
                            stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, Common.DateTimeToString(dateTime));
                        }
                    }
                    break;

                // String values are wrapped in double quotes, so "" and a missing optional value
                // can be told apart in the log.
                case FieldType.String:
                    if (fieldInfo.Repeatable)
                    {
                        if (fieldInfo.Optional)
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                var value = GetStringNull(itemOffset);
                                if (value != null)
                                    stringBuilder.AppendFormat(" {0}[{1}]=\"{2}\"", baseName + fieldInfo.Name, j, value);
                            }
                        }
                        else
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                var value = GetString(itemOffset);
                                stringBuilder.AppendFormat(" {0}[{1}]=\"{2}\"", baseName + fieldInfo.Name, j, value);
                            }
                        }
                    }
                    else
                    {
                        if (fieldInfo.Optional)
                        {
                            var value = GetStringNull(baseOffset + fieldInfo.Offset);
                            if (value != null)
                                stringBuilder.AppendFormat(" {0}=\"{1}\"", baseName + fieldInfo.Name, value);
                        }
                        else
                        {
                            var value = GetString(baseOffset + fieldInfo.Offset);
                            stringBuilder.AppendFormat(" {0}=\"{1}\"", baseName + fieldInfo.Name, value);
                        }
                    }
                    break;

                // UString values are decoded from UTF-8 and quoted the same way as String values.
                case FieldType.UString:
                    if (fieldInfo.Repeatable)
                    {
                        if (fieldInfo.Optional)
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                var value = GetUStringNull(itemOffset);
                                if (value != null)
                                    stringBuilder.AppendFormat(" {0}[{1}]=\"{2}\"", baseName + fieldInfo.Name, j, value);
                            }
                        }
                        else
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                var value = GetUString(itemOffset);
                                stringBuilder.AppendFormat(" {0}[{1}]=\"{2}\"", baseName + fieldInfo.Name, j, value);
                            }
                        }
                    }
                    else
                    {
                        if (fieldInfo.Optional)
                        {
                            var value = GetUStringNull(baseOffset + fieldInfo.Offset);
                            if (value != null)
                                stringBuilder.AppendFormat(" {0}=\"{1}\"", baseName + fieldInfo.Name, value);
                        }
                        else
                        {
                            var value = GetUString(baseOffset + fieldInfo.Offset);
                            stringBuilder.AppendFormat(" {0}=\"{1}\"", baseName + fieldInfo.Name, value);
                        }
                    }
                    break;

                // Only the payload length is printed, in brackets such as "Data=[16]". The bytes
                // themselves are never read.
                case FieldType.Bytes:
                    if (fieldInfo.Repeatable)
                    {
                        if (fieldInfo.Optional)
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                var value = GetBytesNullSize(itemOffset);
                                if (value != null)
                                    stringBuilder.AppendFormat(" {0}[{1}]=[{2}]", baseName + fieldInfo.Name, j, value.Value);
                            }
                        }
                        else
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                var value = GetBytesSize(itemOffset);
                                stringBuilder.AppendFormat(" {0}[{1}]=[{2}]", baseName + fieldInfo.Name, j, value);
                            }
                        }
                    }
                    else
                    {
                        if (fieldInfo.Optional)
                        {
                            var value = GetBytesNullSize(baseOffset + fieldInfo.Offset);
                            if (value != null)
                                stringBuilder.AppendFormat(" {0}=[{1}]", baseName + fieldInfo.Name, value.Value);
                        }
                        else
                        {
                            var value = GetBytesSize(baseOffset + fieldInfo.Offset);
                            stringBuilder.AppendFormat(" {0}=[{1}]", baseName + fieldInfo.Name, value);
                        }
                    }
                    break;

                // An Enum is stored as a four-byte UInt and printed through GetEnumValueName, so
                // unknown values show as numbers.
                case FieldType.Enum:
                    if (fieldInfo.Repeatable)
                    {
                        if (fieldInfo.Optional)
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                var value = GetUIntNull(itemOffset);
                                if (value != null)
                                {
                                    var valueName = GetEnumValueName(fieldInfo.EnumInfo, value.Value);
                                    stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, valueName);
                                }
                            }
                        }
                        else
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                var value = GetUInt(itemOffset);
                                var valueName = GetEnumValueName(fieldInfo.EnumInfo, value);
                                stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, valueName);
                            }
                        }
                    }
                    else
                    {
                        if (fieldInfo.Optional)
                        {
                            var value = GetUIntNull(baseOffset + fieldInfo.Offset);
                            if (value != null)
                            {
                                var valueName = GetEnumValueName(fieldInfo.EnumInfo, value.Value);
                                stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, valueName);
                            }
                        }
                        else
                        {
                            var value = GetUInt(baseOffset + fieldInfo.Offset);
                            var valueName = GetEnumValueName(fieldInfo.EnumInfo, value);
                            stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, valueName);
                        }
                    }
                    break;

                // A Set is stored as a four-byte UInt bit mask and printed through GetSetValueName
                // as member names joined by '|'.
                case FieldType.Set:
                    if (fieldInfo.Repeatable)
                    {
                        if (fieldInfo.Optional)
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                var value = GetUIntNull(itemOffset);
                                if (value != null)
                                {
                                    var valueName = GetSetValueName(fieldInfo.SetInfo, value.Value);
                                    stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, valueName);
                                }
                            }
                        }
                        else
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                var value = GetUInt(itemOffset);
                                var valueName = GetSetValueName(fieldInfo.SetInfo, value);
                                stringBuilder.AppendFormat(" {0}[{1}]={2}", baseName + fieldInfo.Name, j, valueName);
                            }
                        }
                    }
                    else
                    {
                        if (fieldInfo.Optional)
                        {
                            var value = GetUIntNull(baseOffset + fieldInfo.Offset);
                            if (value != null)
                            {
                                var valueName = GetSetValueName(fieldInfo.SetInfo, value.Value);
                                stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, valueName);
                            }
                        }
                        else
                        {
                            var value = GetUInt(baseOffset + fieldInfo.Offset);
                            var valueName = GetSetValueName(fieldInfo.SetInfo, value);
                            stringBuilder.AppendFormat(" {0}={1}", baseName + fieldInfo.Name, valueName);
                        }
                    }
                    break;

                // Groups recurse into AppendFieldString with a prefix and a new base offset.
                // Nested fields are filtered by minor version only.
                case FieldType.Group:
                    if (fieldInfo.Repeatable)
                    {
                        if (fieldInfo.Optional)
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);

                                // In an optional repeatable group each item holds the offset of
                                // its own block, which is 0 when the item was never allocated.
                                var dataOffset = GetInt(itemOffset);
                                if (dataOffset != 0)
                                {
                                    // The prefix carries the index, so field Qty of item 1 of Legs
                                    // prints as "Legs[1].Qty".
                                    string groupBaseName = string.Format("{0}[{1}].", baseName + fieldInfo.Name, j);

                                    for (int i = 0; i < fieldInfo.GroupInfo.Fields.Length; ++i)
                                    {
                                        var groupFieldInfo = fieldInfo.GroupInfo.Fields[i];

                                        if (groupFieldInfo.ProtocolMinorVersion > ProtocolMinorVersion)
                                            continue;

                                        AppendFieldString(stringBuilder, groupFieldInfo, groupBaseName, dataOffset);
                                    }
                                }
                            }
                        }
                        else
                        {
                            var arrayLength = GetArrayLength(baseOffset + fieldInfo.Offset);
                            for (int j = 0; j < arrayLength; ++j)
                            {
                                // In a plain repeatable group the item itself holds the group's
                                // data, so the item offset is the base for the nested fields.
                                string groupBaseName = string.Format("{0}[{1}].", baseName + fieldInfo.Name, j);

                                var itemOffset = GetArrayItemOffset(baseOffset + fieldInfo.Offset, j);
                                for (int i = 0; i < fieldInfo.GroupInfo.Fields.Length; ++i)
                                {
                                    var groupFieldInfo = fieldInfo.GroupInfo.Fields[i];

                                    if (groupFieldInfo.ProtocolMinorVersion > ProtocolMinorVersion)
                                        continue;

                                    AppendFieldString(stringBuilder, groupFieldInfo, groupBaseName, itemOffset);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (fieldInfo.Optional)
                        {
                            // An optional group's slot holds the offset that NewGroup returned.
                            // Zero means absent, and nothing is printed.
                            var offset = baseOffset + fieldInfo.Offset;
                            var dataOffset = GetInt(offset);
                            if (dataOffset != 0)
                            {
                                string groupBaseName = baseName + fieldInfo.Name + ".";
                                for (int i = 0; i < fieldInfo.GroupInfo.Fields.Length; ++i)
                                {
                                    var groupFieldInfo = fieldInfo.GroupInfo.Fields[i];

                                    if (groupFieldInfo.ProtocolMinorVersion > ProtocolMinorVersion)
                                        continue;

                                    AppendFieldString(stringBuilder, groupFieldInfo, groupBaseName, dataOffset);
                                }
                            }
                        }
                        else
                        {
                            // A plain group lies inline, so its fields are addressed from the
                            // slot's own offset.
                            string groupBaseName = baseName + fieldInfo.Name + ".";
                            var offset = baseOffset + fieldInfo.Offset;
                            for (int i = 0; i < fieldInfo.GroupInfo.Fields.Length; ++i)
                            {
                                var groupFieldInfo = fieldInfo.GroupInfo.Fields[i];

                                if (groupFieldInfo.ProtocolMinorVersion > ProtocolMinorVersion)
                                    continue;

                                AppendFieldString(stringBuilder, groupFieldInfo, groupBaseName, offset);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the name of the first member whose value equals the raw number, or the number
        /// itself otherwise. The value 7 with no matching member prints "7".
        /// </summary>
        private string GetEnumValueName(EnumInfo enumInfo, uint value)
        {
            foreach (var member in enumInfo.Members)
            {
                if ((long)value == member.Value)
                    return member.Name;
            }

            return value.ToString();
        }

        /// <summary>
        /// Treats each member's value as a bit index. With members A at bit 0 and B at bit 2, the
        /// value 5 (binary 101) gives "A|B" in member order, and 0 gives an empty string.
        /// </summary>
        private string GetSetValueName(SetInfo setInfo, uint value)
        {
            string valueName = "";
            foreach (var member in setInfo.Members)
            {
                long flag = 1 << member.Value;
                if (((long)value & flag) != 0)
                {
                    if (valueName.Length != 0)
                        valueName += '|';

                    valueName += member.Name;
                }
            }

            return valueName;
        }

        /// <summary>
        /// The sum is taken as a long so that a large offset plus size cannot wrap to a small
        /// number and pass the check.
        /// </summary>
        private void CheckRange(int offset, int size)
        {
            if (offset < 0 || size < 0 || (long)offset + size > data_.Length)
                throw new Exception("Invalid field data range");
        }

        /// <summary>
        /// A size of zero or less writes nothing.
        /// </summary>
        private static void Fill(byte[] data, int offset, int size, byte value)
        {
            for (int i = offset, e = i + size; i < e; ++i)
                data[i] = value;
        }

        private static void Copy(byte[] destData, int destOffset, byte[] srcData, int srcOffset, int size)
        {
            Array.Copy(srcData, srcOffset, destData, destOffset, size);
        }

        /// <summary>
        /// Rounds up to a multiple of BlockSize by adding 255 and clearing the low 8 bits. The size
        /// 0 stays 0, both 1 and 256 give 256, and 257 gives 512.
        /// </summary>
        private static int GetCapacity(int size)
        {
            return (size + (BlockSize - 1)) & MemoryMask;
        }

        /// <summary>
        /// Accepts sizes from 8 up to 64 MiB inclusive. The constructors and Resize do not call it
        /// themselves.
        /// </summary>
        public static bool IsValidSize(int size)
        {
            return (size >= MinSize) && (size <= MaxSize);
        }
        #endregion

        #region Implementation

        /// <summary>
        /// BlockSize, BlockSizeLog2 and MemoryMask must agree with each other. The mask works out
        /// to -256, with every bit set except the low 8.
        /// </summary>
        private const int    BlockSize      = 256;        // block size
        private const int    BlockSizeLog2  = 8;          // block size = 2^BlockSizeLog2
        private const int    MemoryMask     = (int)~0 << BlockSizeLog2;

        /// <summary>
        /// Tick offset that is subtracted from every stored DateTime and added back on read.
        /// </summary>
        private const long   unixEpoch_ = 621355968000000000L;

        /// <summary>
        /// These bounds are used only by IsValidSize.
        /// </summary>
        private const int    MinSize        = 8;
        private const int    MaxSize        = 64 * 1024 * 1024;

        /// <summary>
        /// Shared by all instances and created once by the static constructor.
        /// </summary>
        private static ASCIIEncoding asciiEncoding_;
        private static UTF8Encoding  utf8Encoding_;

        private int    protocolMajorVersion;
        private int    protocolMinorVersion;
        /// <summary>
        /// Holds the whole message. Bytes 0 to 3 hold the used size, fixed fields lie within the
        /// initial size, and variable payloads are appended after them. The array is replaced
        /// whenever an allocation outgrows it.
        /// </summary>
        private byte[] data_;
        #endregion
    }
}
