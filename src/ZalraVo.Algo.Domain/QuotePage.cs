/*
 * Holds a list of full quotes as a protobuf message that can be built from QuoteInfo values, then
 * copied, compared, sized, written and parsed. Create turns each QuoteInfo into a FullQuoteInfo
 * and appends it. Serialization writes every entry under field 1, and parsing appends entries
 * back. Fields the parser does not recognise are kept in _unknownFields, so they survive a round
 * trip. WriteTo and MergeFrom(CodedInputStream) pass the work to the buffer-based InternalWriteTo
 * and InternalMergeFrom.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace ZalraVo.Algo.Domain
{
    public sealed class QuotePage : IMessage<QuotePage>, IBufferMessage
    {
        public const int QuotesFieldNumber = 1;

        private static readonly MessageParser<QuotePage> _parser = new MessageParser<QuotePage>(() => new QuotePage());
        /// <summary>
        /// Tag 10 is field 1 with the length-delimited wire type ((1 &lt;&lt; 3) | 2), so each
        /// quote is written as its own length-prefixed embedded message.
        /// </summary>
        private static readonly FieldCodec<FullQuoteInfo> _repeated_quotes_codec = FieldCodec.ForMessage(10u, FullQuoteInfo.Parser);

        private UnknownFieldSet _unknownFields;
        private readonly RepeatedField<FullQuoteInfo> quotes_ = new RepeatedField<FullQuoteInfo>();

        /// <summary>
        /// Quotes keep the input's order. An empty sequence gives an empty page, and a null
        /// sequence makes Select throw ArgumentNullException.
        /// </summary>
        public static QuotePage Create(IEnumerable<QuoteInfo> quotes)
        {
            var res = new QuotePage();
            res.Quotes.Add(quotes.Select(q => q.GetFullQuote()));
            return res;
        }

        [DebuggerNonUserCode]
        public static MessageParser<QuotePage> Parser => _parser;

        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor => RuntimeFeedReflection.Descriptor.MessageTypes[14];

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        public QuotePage()
        {
        }

        [DebuggerNonUserCode]
        public QuotePage(QuotePage other) : this()
        {
            // The list is cloned, so adding or removing entries on the copy does not change the
            // list of the source page.
            quotes_ = other.quotes_.Clone();
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        public QuotePage Clone()
        {
            return new QuotePage(this);
        }

        [DebuggerNonUserCode]
        public RepeatedField<FullQuoteInfo> Quotes => quotes_;

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as QuotePage);
        }

        [DebuggerNonUserCode]
        public bool Equals(QuotePage other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(other, this))
                return true;
            // RepeatedField equality compares entries pairwise in order, so the same quotes in a
            // different order are not equal.
            if (!quotes_.Equals(other.quotes_))
                return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            var hash = 1;
            hash ^= quotes_.GetHashCode();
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
            quotes_.WriteTo(ref output, _repeated_quotes_codec);
            if (_unknownFields != null)
                _unknownFields.WriteTo(ref output);
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            var size = 0;
            size += quotes_.CalculateSize(_repeated_quotes_codec);
            if (_unknownFields != null)
                size += _unknownFields.CalculateSize();
            return size;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(QuotePage other)
        {
            if (other == null)
                return;
            // Repeated fields merge by appending. Merging a page of 2 quotes into a page of 3
            // leaves 5, and nothing is replaced or de-duplicated.
            quotes_.Add(other.quotes_);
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
            // A tag of 0 means the input is exhausted. Any tag other than 10 is kept as an unknown
            // field instead of being dropped.
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        quotes_.AddEntriesFrom(ref input, _repeated_quotes_codec);
                        break;
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }
}
