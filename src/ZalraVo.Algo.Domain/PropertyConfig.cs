/*
 * Defines a protocol buffers message that carries two boolean permission flags, TradeAllowed and
 * Isolated, plus a static helper that turns an Any payload into one of three property config
 * kinds. The message keeps any unknown fields it reads while parsing, so they are written back out
 * on serialisation. Its equality, hashing, size and write paths skip any flag left at false, as
 * proto3 does for default values. PropertyConfig tries each unpacker in turn and stops at the
 * first one that succeeds.
 */
using System;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Google.Protobuf.WellKnownTypes;

namespace ZalraVo.Algo.Domain
{
    public sealed class PluginPermissions : IMessage<PluginPermissions>, IMessage, IEquatable<PluginPermissions>, IDeepCloneable<PluginPermissions>, IBufferMessage
    {
        private static readonly MessageParser<PluginPermissions> _parser = new MessageParser<PluginPermissions>(() => new PluginPermissions());
        private UnknownFieldSet _unknownFields;

        public const int TradeAllowedFieldNumber = 1;
        private bool tradeAllowed_;

        public const int IsolatedFieldNumber = 2;
        private bool isolated_;

        /// <summary>
        /// Produces one "Name: value" string per flag using the default bool formatting, so a true
        /// TradeAllowed gives "TradeAllowed: True".
        /// </summary>
        public string[] ToPermissionsList()
        {
            return new string[]
            {
                string.Format("{0}: {1}", nameof(TradeAllowed), TradeAllowed),
                string.Format("{0}: {1}", nameof(Isolated), Isolated),
            };
        }

        [DebuggerNonUserCode]
        public static MessageParser<PluginPermissions> Parser { get { return _parser; } }

        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor
        {
            get { return RuntimePluginReflection.Descriptor.MessageTypes[20]; }
        }

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        public PluginPermissions()
        {
        }

        [DebuggerNonUserCode]
        public PluginPermissions(PluginPermissions other) : this()
        {
            tradeAllowed_ = other.tradeAllowed_;
            isolated_ = other.isolated_;
            // Copies the unknown field set instead of sharing the reference, so each instance
            // keeps its own.
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        public PluginPermissions Clone()
        {
            return new PluginPermissions(this);
        }

        [DebuggerNonUserCode]
        public bool TradeAllowed
        {
            get { return tradeAllowed_; }
            set { tradeAllowed_ = value; }
        }

        [DebuggerNonUserCode]
        public bool Isolated
        {
            get { return isolated_; }
            set { isolated_ = value; }
        }

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as PluginPermissions);
        }

        [DebuggerNonUserCode]
        public bool Equals(PluginPermissions other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(other, this))
                return true;
            if (TradeAllowed != other.TradeAllowed)
                return false;
            if (Isolated != other.Isolated)
                return false;
            // Unknown fields count toward equality, so two messages with the same flags but
            // different preserved unknown data are not equal.
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            // Starts at 1 and XORs in only values that are not the default, so a message with both
            // flags false and no unknown fields hashes to 1.
            int hash = 1;
            if (TradeAllowed != false)
                hash ^= TradeAllowed.GetHashCode();
            if (Isolated != false)
                hash ^= Isolated.GetHashCode();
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
            // Tag 8 is field 1 with the varint wire type (1 << 3 | 0), and a flag at false is not
            // written at all.
            if (TradeAllowed != false)
            {
                output.WriteRawTag(8);
                output.WriteBool(TradeAllowed);
            }
            if (Isolated != false)
            {
                // Tag 16 is field 2 with the varint wire type (2 << 3 | 0).
                output.WriteRawTag(16);
                output.WriteBool(Isolated);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            int size = 0;
            // Each set flag takes one tag byte plus one byte for the encoded bool, so a message
            // with both flags true and no unknown fields is 4 bytes.
            if (TradeAllowed != false)
                size += 1 + 1;
            if (Isolated != false)
                size += 1 + 1;
            if (_unknownFields != null)
                size += _unknownFields.CalculateSize();
            return size;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(PluginPermissions other)
        {
            if (other == null)
                return;
            // Only true values are copied, so a merge can turn a flag on but can never set it back
            // to false.
            if (other.TradeAllowed != false)
                TradeAllowed = other.TradeAllowed;
            if (other.Isolated != false)
                Isolated = other.Isolated;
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
            // ReadTag returns 0 at the end of input, which ends the loop.
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        // Tags it does not recognise are kept instead of dropped, so they survive
                        // re-serialisation.
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8:
                        TradeAllowed = input.ReadBool();
                        break;
                    case 16:
                        Isolated = input.ReadBool();
                        break;
                }
            }
        }
    }

    public static class PropertyConfig
    {
        /// <summary>
        /// The order of the checks matters: the first unpacker that accepts the payload wins, so a
        /// payload that matches more than one kind is reported as the earliest one. Returns false
        /// when none of the three accepts it.
        /// </summary>
        public static bool TryUnpack(Any payload, out IPropertyConfig property)
        {
            if (ParameterConfig.TryUnpack(payload, out property))
                return true;
            if (InputConfig.TryUnpack(payload, out property))
                return true;
            if (OutputConfig.TryUnpack(payload, out property))
                return true;

            return false;
        }
    }
}
