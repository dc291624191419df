using System;
using System.Text;

namespace SelveRel.Net.Core
{
    /// <summary>
    /// Reads and writes the fields of proxy handshake packets. Multi-byte values are little-endian,
    /// so a value already swapped to network order lands on the wire in network order. An int is
    /// written as one byte: the packets carry lengths and codes in single bytes.
    /// </summary>
    internal static class BufferIO
    {
        public static byte ReadByte(byte[] buffer, int offset)
        {
            return buffer[offset];
        }

        public static ushort ReadUInt16(byte[] buffer, int offset)
        {
            return (ushort)(buffer[offset] | (buffer[offset + 1] << 8));
        }

        public static byte[] ReadBytes(byte[] buffer, int offset, int count)
        {
            byte[] value = new byte[count];
            Array.Copy(buffer, offset, value, 0, count);
            return value;
        }

        public static string ReadString(byte[] buffer, int offset, int count)
        {
            return Encoding.ASCII.GetString(buffer, offset, count);
        }

        public static void Write(byte[] buffer, int offset, byte value)
        {
            buffer[offset] = value;
        }

        public static void Write(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)value;
        }

        public static void Write(byte[] buffer, int offset, ushort value)
        {
            buffer[offset] = (byte)value;
            buffer[offset + 1] = (byte)(value >> 8);
        }

        public static void Write(byte[] buffer, int offset, byte[] value)
        {
            Array.Copy(value, 0, buffer, offset, value.Length);
        }

        public static void Write(byte[] buffer, int offset, string value)
        {
            Encoding.ASCII.GetBytes(value, 0, value.Length, buffer, offset);
        }
    }
}
