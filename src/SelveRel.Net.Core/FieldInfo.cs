/*
 * Describes one field in a message or group layout: its name, offset, type, optional and
 * repeatable flags, protocol version, and, depending on the type, the enum, set or group it refers
 * to.
 */
using System;

namespace SelveRel.Net.Core
{
    public class FieldInfo
    {
        public string Name;
        public int Offset;
        public FieldType Type;
        public EnumInfo EnumInfo;
        public SetInfo SetInfo;
        public GroupInfo GroupInfo;
        public bool Optional;
        public bool Repeatable;
        public int ProtocolMajorVersion;
        public int ProtocolMinorVersion;
        public Func<int, bool> CoreVersionResolver;

        public FieldInfo() { }

        /// <summary>
        /// Leaves the enum, set and group info, the versions and the resolver unset.
        /// </summary>
        public FieldInfo(int offset, string name, FieldType type, bool optional, bool repeatable)
        {
            Offset     = offset;
            Name       = name;
            Type       = type;
            Optional   = optional;
            Repeatable = repeatable;
        }
    }
}
