/*
 * Represents a two-part key, a package id and a descriptor id, as a protobuf message with an
 * ordering that lets keys be sorted. Both parts are non-null strings: the setters reject null, and
 * empty is the default, which is neither written to the wire nor counted in the hash. Equality
 * compares both parts by value plus any unknown fields carried over from parsing, while CompareTo
 * looks only at the two ids. Serialization writes field 1 then field 2 as strings, and parsing
 * reads them in whatever order they appear and keeps unrecognised fields.
 */
using System;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace ZalraVo.Algo.Domain
{
    public sealed class ReductionKey : IComparable<ReductionKey>, IMessage<ReductionKey>, IBufferMessage
    {
        public const int PackageIdFieldNumber = 1;
        public const int DescriptorIdFieldNumber = 2;

        private static readonly MessageParser<ReductionKey> _parser = new MessageParser<ReductionKey>(() => new ReductionKey());

        private UnknownFieldSet _unknownFields;
        private string packageId_ = "";
        private string descriptorId_ = "";

        /// <summary>
        /// Passing null for either id throws ArgumentNullException from the property setter, so a
        /// constructed key never holds null.
        /// </summary>
        public ReductionKey(string packageId, string descriptorId)
        {
            this.PackageId = packageId;
            this.DescriptorId = descriptorId;
        }

        /// <summary>
        /// Orders by PackageId first and uses DescriptorId only on a tie, so ("a","z") sorts before
        /// ("b","a"). string.CompareTo is culture-sensitive, and a null other throws
        /// NullReferenceException.
        /// </summary>
        public int CompareTo(ReductionKey other)
        {
            var res = this.PackageId.CompareTo(other.PackageId);
            if (res != 0)
                return res;
            return this.DescriptorId.CompareTo(other.DescriptorId);
        }

        [DebuggerNonUserCode]
        public static MessageParser<ReductionKey> Parser => _parser;

        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor => RuntimePackageReflection.Descriptor.MessageTypes[9];

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        public ReductionKey()
        {
        }

        [DebuggerNonUserCode]
        public ReductionKey(ReductionKey other) : this()
        {
            packageId_ = other.packageId_;
            descriptorId_ = other.descriptorId_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        public ReductionKey Clone()
        {
            return new ReductionKey(this);
        }

        [DebuggerNonUserCode]
        public string PackageId
        {
            get { return packageId_; }
            set { packageId_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode]
        public string DescriptorId
        {
            get { return descriptorId_; }
            set { descriptorId_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as ReductionKey);
        }

        [DebuggerNonUserCode]
        public bool Equals(ReductionKey other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(other, this))
                return true;
            if (PackageId != other.PackageId)
                return false;
            if (DescriptorId != other.DescriptorId)
                return false;
            // Two keys with the same ids still differ if only one of them carries unknown fields
            // from parsing.
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            var hash = 1;
            // Empty ids are skipped, so an unset id and an empty id add nothing to the hash, in
            // line with the proto3 default for strings.
            if (PackageId.Length != 0)
                hash ^= PackageId.GetHashCode();
            if (DescriptorId.Length != 0)
                hash ^= DescriptorId.GetHashCode();
            if (_unknownFields != null)
                hash ^= _unknownFields.GetHashCode();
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
            // Empty strings are not written, so a key with both ids empty and no unknown fields
            // serializes to zero bytes.
            if (PackageId.Length != 0)
            {
                // Raw tag 10 is field 1 with wire type 2 (length-delimited). The 18 below is field
                // 2 with the same wire type.
                output.WriteRawTag(10);
                output.WriteString(PackageId);
            }
            if (DescriptorId.Length != 0)
            {
                output.WriteRawTag(18);
                output.WriteString(DescriptorId);
            }
            if (_unknownFields != null)
                _unknownFields.WriteTo(ref output);
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            var size = 0;
            if (PackageId.Length != 0)
                size += 1 + CodedOutputStream.ComputeStringSize(PackageId);
            if (DescriptorId.Length != 0)
                size += 1 + CodedOutputStream.ComputeStringSize(DescriptorId);
            if (_unknownFields != null)
                size += _unknownFields.CalculateSize();
            return size;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(ReductionKey other)
        {
            if (other == null)
                return;
            // Only non-empty ids overwrite, so merging from a key with an empty DescriptorId keeps
            // this key's current DescriptorId.
            if (other.PackageId.Length != 0)
                PackageId = other.PackageId;
            if (other.DescriptorId.Length != 0)
                DescriptorId = other.DescriptorId;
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
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        // If a field appears more than once on the wire, each read overwrites the
                        // last, so the final value read is the one kept.
                        PackageId = input.ReadString();
                        break;
                    case 18:
                        DescriptorId = input.ReadString();
                        break;
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }
}
