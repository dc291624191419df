/*
 * Holds a currency's name, digit count, sort order and type as a protocol buffer message that can
 * be parsed, serialized, merged, cloned and compared. Parsing reads tags in InternalMergeFrom and
 * writing goes through InternalWriteTo. CalculateSize must match exactly what InternalWriteTo
 * emits. Fields left at their defaults (empty string or zero) are not written, hashed or merged.
 * Tags outside the four known fields are kept in _unknownFields, so they survive a parse-and-write
 * round trip.
 */
using System;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

// ReSharper disable once CheckNamespace
namespace ZalraVo.Algo.Domain
{
    public sealed class CurrencyInfo : ICurrencyInfo, IBaseSymbolInfo, IMessage<CurrencyInfo>, IEquatable<CurrencyInfo>, IDeepCloneable<CurrencyInfo>, IBufferMessage
    {
        /// <summary>
        /// Shared by all callers; each parse starts from a fresh CurrencyInfo built by the factory
        /// lambda.
        /// </summary>
        private static readonly MessageParser<CurrencyInfo> _parser = new MessageParser<CurrencyInfo>(() => new CurrencyInfo());

        /// <summary>
        /// Stays null until an unrecognised tag is parsed or merged in, which is why every use
        /// checks for null first.
        /// </summary>
        private UnknownFieldSet _unknownFields;

        public const int NameFieldNumber = 1;
        private string name_ = "";

        public const int DigitsFieldNumber = 2;
        private int digits_;

        public const int SortOrderFieldNumber = 3;
        private int sortOrder_;

        public const int TypeFieldNumber = 4;
        private string type_ = "";

        /// <summary>
        /// Explicit interface member: every CurrencyInfo reports the constant 1, and it is visible
        /// only through an IBaseSymbolInfo reference.
        /// </summary>
        int IBaseSymbolInfo.GroupSortOrder => 1;

        [DebuggerNonUserCode]
        public static MessageParser<CurrencyInfo> Parser => _parser;

        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor => RuntimeFeedReflection.Descriptor.MessageTypes[0];

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        public CurrencyInfo()
        {
        }

        [DebuggerNonUserCode]
        public CurrencyInfo(CurrencyInfo other) : this()
        {
            name_ = other.name_;
            digits_ = other.digits_;
            sortOrder_ = other.sortOrder_;
            type_ = other.type_;
            // UnknownFieldSet.Clone gives the copy its own unknown-field set instead of sharing
            // other's.
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        public CurrencyInfo Clone()
        {
            return new CurrencyInfo(this);
        }

        [DebuggerNonUserCode]
        public string Name
        {
            get { return name_; }
            // CheckNotNull throws ArgumentNullException on null, so Name is never null and the
            // Length checks elsewhere cannot fail on it.
            set { name_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode]
        public int Digits
        {
            get { return digits_; }
            set { digits_ = value; }
        }

        [DebuggerNonUserCode]
        public int SortOrder
        {
            get { return sortOrder_; }
            set { sortOrder_ = value; }
        }

        [DebuggerNonUserCode]
        public string Type
        {
            get { return type_; }
            set { type_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as CurrencyInfo);
        }

        [DebuggerNonUserCode]
        public bool Equals(CurrencyInfo other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(other, this))
                return true;
            // Strings compare by ordinal value through !=, and unknown fields must also match for
            // two instances to be equal.
            if (Name != other.Name) return false;
            if (Digits != other.Digits) return false;
            if (SortOrder != other.SortOrder) return false;
            if (Type != other.Type) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            int hash = 1;
            // Defaults are skipped, so a zero or empty field adds nothing to the hash, in line
            // with how such fields are left off the wire.
            if (Name.Length != 0) hash ^= Name.GetHashCode();
            if (Digits != 0) hash ^= Digits.GetHashCode();
            if (SortOrder != 0) hash ^= SortOrder.GetHashCode();
            if (Type.Length != 0) hash ^= Type.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [DebuggerNonUserCode]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        public void WriteTo(CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (Name.Length != 0)
            {
                // A tag is the field number shifted left three bits, ORed with the wire type. Here
                // 1<<3|2 = 10 marks field 1 as length-delimited, 16 and 24 are fields 2 and 3 as
                // varints, and 34 is field 4 length-delimited.
                output.WriteRawTag(10);
                output.WriteString(Name);
            }
            if (Digits != 0)
            {
                output.WriteRawTag(16);
                output.WriteInt32(Digits);
            }
            if (SortOrder != 0)
            {
                output.WriteRawTag(24);
                output.WriteInt32(SortOrder);
            }
            if (Type.Length != 0)
            {
                output.WriteRawTag(34);
                output.WriteString(Type);
            }
            if (_unknownFields != null)
                _unknownFields.WriteTo(ref output);
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            int size = 0;
            // Each present field costs one tag byte plus its encoded size. For example, Name "abc"
            // adds 1 + 1 length byte + 3 = 5 bytes, and Digits 5 adds 1 + 1 = 2 bytes.
            if (Name.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Name);
            if (Digits != 0) size += 1 + CodedOutputStream.ComputeInt32Size(Digits);
            if (SortOrder != 0) size += 1 + CodedOutputStream.ComputeInt32Size(SortOrder);
            if (Type.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Type);
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(CurrencyInfo other)
        {
            if (other == null)
                return;
            // Only non-default values overwrite, so merging in a message whose Digits is 0 keeps
            // this instance's Digits.
            if (other.Name.Length != 0) Name = other.Name;
            if (other.Digits != 0) Digits = other.Digits;
            if (other.SortOrder != 0) SortOrder = other.SortOrder;
            if (other.Type.Length != 0) Type = other.Type;
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            // ReadTag returns 0 at the end of input, which ends the loop. A tag seen twice simply
            // overwrites the earlier value.
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        Name = input.ReadString();
                        break;
                    case 16:
                        Digits = input.ReadInt32();
                        break;
                    case 24:
                        SortOrder = input.ReadInt32();
                        break;
                    case 34:
                        Type = input.ReadString();
                        break;
                    default:
                        // Unrecognised tags are stored rather than dropped, so they are written
                        // back after the known fields.
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }
}
