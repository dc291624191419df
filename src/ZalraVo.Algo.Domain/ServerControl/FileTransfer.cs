/*
 * Defines protobuf message types for reading plugin folder details and downloading plugin files in
 * chunks. FileTransferSettings carries a chunk size and offset. FileChunk carries an id, a block
 * of bytes and a final flag. PluginFolderInfoRequest and DownloadPluginFileRequest both name a
 * plugin and a folder through IPluginFolderRequest, and the download request also names a file and
 * embeds FileTransferSettings. In each class, WriteTo and MergeFrom(CodedInputStream) hand off to
 * the IBufferMessage InternalWriteTo and InternalMergeFrom methods. CalculateSize must count
 * exactly the bytes that InternalWriteTo emits.
 */
using System;
using System.Diagnostics;
using System.Threading.Channels;
using System.Buffers;
using System.Buffers.Binary;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace ZalraVo.Algo.Domain.ServerControl
{
    /// <summary>
    /// Common view of the two request messages below, so callers can read or set the plugin and
    /// folder target without knowing which request type they hold.
    /// </summary>
    public interface IPluginFolderRequest
    {
        string PluginId { get; set; }
        PluginFolderInfo.Types.PluginFolderId FolderId { get; set; }
    }

    /// <summary>
    /// Message with two int32 fields, chunk size and chunk offset; proto3 rules apply, so a value
    /// of 0 counts as unset and is never written.
    /// </summary>
    public sealed class FileTransferSettings : IMessage<FileTransferSettings>, IEquatable<FileTransferSettings>, IDeepCloneable<FileTransferSettings>, IBufferMessage
    {
        /// <summary>
        /// 512 * 1024 = 524,288, the chunk size used by Default.
        /// </summary>
        public const int DefaultSize = 512 * 1024;

        /// <summary>
        /// Protobuf field numbers; the raw tags used below are built from them as (field number
        /// &lt;&lt; 3) | wire type.
        /// </summary>
        public const int ChunkSizeFieldNumber = 1;
        public const int ChunkOffsetFieldNumber = 2;

        /// <summary>
        /// The parser builds each message from a fresh empty instance and then merges the input
        /// into it.
        /// </summary>
        private static readonly MessageParser<FileTransferSettings> _parser = new MessageParser<FileTransferSettings>(() => new FileTransferSettings());

        /// <summary>
        /// Holds fields read from the wire that this type does not know, so they are written back
        /// out, compared and hashed with the rest.
        /// </summary>
        private UnknownFieldSet _unknownFields;
        private int chunkSize_;
        private int chunkOffset_;

        /// <summary>
        /// Expression-bodied, so each read returns a new instance, and changing one returned object
        /// does not affect later reads.
        /// </summary>
        public static FileTransferSettings Default => new FileTransferSettings(DefaultSize, 0);

        /// <summary>
        /// Stores the values as given with no range check; zero or negative sizes and offsets are
        /// accepted.
        /// </summary>
        public FileTransferSettings(int chunkSize, int chunkOffset)
        {
            ChunkSize = chunkSize;
            ChunkOffset = chunkOffset;
        }

        [DebuggerNonUserCode]
        public FileTransferSettings()
        {
        }

        /// <summary>
        /// Copies both ints and clones the unknown-field set, so the copy shares no mutable state
        /// with the source.
        /// </summary>
        [DebuggerNonUserCode]
        public FileTransferSettings(FileTransferSettings other) : this()
        {
            chunkSize_ = other.chunkSize_;
            chunkOffset_ = other.chunkOffset_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        public static MessageParser<FileTransferSettings> Parser => _parser;

        /// <summary>
        /// Taken by position from the generated file descriptor, so this index has to stay in step
        /// with the message order there.
        /// </summary>
        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor => ServerControlReflection.Descriptor.MessageTypes[45];

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        public int ChunkSize
        {
            get { return chunkSize_; }
            set { chunkSize_ = value; }
        }

        [DebuggerNonUserCode]
        public int ChunkOffset
        {
            get { return chunkOffset_; }
            set { chunkOffset_ = value; }
        }

        [DebuggerNonUserCode]
        public FileTransferSettings Clone()
        {
            return new FileTransferSettings(this);
        }

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as FileTransferSettings);
        }

        [DebuggerNonUserCode]
        public bool Equals(FileTransferSettings other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(other, this))
                return true;
            if (ChunkSize != other.ChunkSize)
                return false;
            if (ChunkOffset != other.ChunkOffset)
                return false;
            // Unknown fields take part in equality, so two messages with the same size and offset
            // but different unknown data are not equal.
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            // Starts at 1 and XORs in only non-default fields, which matches Equals: equal
            // messages get equal hashes.
            int hash = 1;
            if (ChunkSize != 0)
                hash ^= ChunkSize.GetHashCode();
            if (ChunkOffset != 0)
                hash ^= ChunkOffset.GetHashCode();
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
            // Tag 8 is field 1 with varint wire type 0. For example, a ChunkSize of 524,288 (2^19,
            // 20 bits) takes a 3-byte varint, so this field costs 4 bytes.
            if (ChunkSize != 0)
            {
                output.WriteRawTag(8);
                output.WriteInt32(ChunkSize);
            }
            if (ChunkOffset != 0)
            {
                // Tag 16 is field 2, varint; an offset of 0 is skipped, so Default serializes to
                // just the chunk-size field.
                output.WriteRawTag(16);
                output.WriteInt32(ChunkOffset);
            }
            if (_unknownFields != null)
                _unknownFields.WriteTo(ref output);
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            // Must mirror InternalWriteTo field for field; the added 1 is the single tag byte that
            // every field number up to 15 needs.
            int size = 0;
            if (ChunkSize != 0)
                size += 1 + CodedOutputStream.ComputeInt32Size(ChunkSize);
            if (ChunkOffset != 0)
                size += 1 + CodedOutputStream.ComputeInt32Size(ChunkOffset);
            if (_unknownFields != null)
                size += _unknownFields.CalculateSize();
            return size;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(FileTransferSettings other)
        {
            // A null source is ignored; zero values in the source never overwrite, so a merge
            // cannot reset a field back to 0.
            if (other == null)
                return;
            if (other.ChunkSize != 0)
                ChunkSize = other.ChunkSize;
            if (other.ChunkOffset != 0)
                ChunkOffset = other.ChunkOffset;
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
            // ReadTag returns 0 at the end of the message; if a field appears twice, the later
            // value wins, and unrecognized tags are kept in _unknownFields.
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ChunkSize = input.ReadInt32();
                        break;
                    case 16:
                        ChunkOffset = input.ReadInt32();
                        break;
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// One piece of a file transfer: an int32 id, a byte payload and a flag that marks the last
    /// piece.
    /// </summary>
    public sealed class FileChunk : IMessage<FileChunk>, IEquatable<FileChunk>, IDeepCloneable<FileChunk>, IBufferMessage
    {
        public const int IdFieldNumber = 1;
        public const int BinaryFieldNumber = 2;
        public const int IsFinalFieldNumber = 3;

        /// <summary>
        /// Shared static instance with id -1, no bytes and IsFinal set. A negative int32 is written
        /// as a 10-byte varint, so CalculateSize gives 1 + 10 for the id plus 2 for the flag, 13
        /// bytes in all, and no payload field.
        /// </summary>
        public static readonly FileChunk FinalChunk = new FileChunk(-1, ByteString.Empty, true);

        private static readonly MessageParser<FileChunk> _parser = new MessageParser<FileChunk>(() => new FileChunk());

        private UnknownFieldSet _unknownFields;
        private int id_;
        /// <summary>
        /// Starts as the empty ByteString rather than null, so Binary and Binary.Length can always
        /// be used without a null check.
        /// </summary>
        private ByteString binary_ = ByteString.Empty;
        private bool isFinal_;

        /// <summary>
        /// Chunk with an id only: empty payload and not final.
        /// </summary>
        public FileChunk(int id) : this(id, ByteString.Empty, false)
        {
        }

        public FileChunk(int id, ByteString binary) : this(id, binary, false)
        {
        }

        /// <summary>
        /// All three constructors funnel here; a null binary throws through the Binary setter's
        /// null check.
        /// </summary>
        public FileChunk(int id, ByteString binary, bool isFinal)
        {
            Id = id;
            Binary = binary;
            IsFinal = isFinal;
        }

        [DebuggerNonUserCode]
        public FileChunk()
        {
        }

        /// <summary>
        /// Copying the ByteString reference is enough because ByteString is immutable; only the
        /// unknown-field set needs a real clone.
        /// </summary>
        [DebuggerNonUserCode]
        public FileChunk(FileChunk other) : this()
        {
            id_ = other.id_;
            binary_ = other.binary_;
            isFinal_ = other.isFinal_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        public static MessageParser<FileChunk> Parser => _parser;

        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor => ServerControlReflection.Descriptor.MessageTypes[46];

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        public int Id
        {
            get { return id_; }
            set { id_ = value; }
        }

        [DebuggerNonUserCode]
        public ByteString Binary
        {
            get { return binary_; }
            // ProtoPreconditions.CheckNotNull throws ArgumentNullException for null, which keeps
            // the non-null rule that binary_ starts with.
            set { binary_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode]
        public bool IsFinal
        {
            get { return isFinal_; }
            set { isFinal_ = value; }
        }

        [DebuggerNonUserCode]
        public FileChunk Clone()
        {
            return new FileChunk(this);
        }

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as FileChunk);
        }

        [DebuggerNonUserCode]
        public bool Equals(FileChunk other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(other, this))
                return true;
            if (Id != other.Id)
                return false;
            // ByteString overloads != to compare contents, so two distinct instances holding the
            // same bytes count as equal.
            if (Binary != other.Binary)
                return false;
            if (IsFinal != other.IsFinal)
                return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            // Same scheme as in FileTransferSettings: only non-default fields are mixed in, so a
            // chunk with id 0, no bytes and no flag hashes to 1 unless it has unknown fields.
            int hash = 1;
            if (Id != 0)
                hash ^= Id.GetHashCode();
            if (Binary.Length != 0)
                hash ^= Binary.GetHashCode();
            if (IsFinal)
                hash ^= IsFinal.GetHashCode();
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
            // Tags: 8 is field 1 varint, 18 is field 2 length-delimited, 24 is field 3 varint; a
            // zero id, an empty payload and a false flag are all left out.
            if (Id != 0)
            {
                output.WriteRawTag(8);
                output.WriteInt32(Id);
            }
            if (Binary.Length != 0)
            {
                output.WriteRawTag(18);
                output.WriteBytes(Binary);
            }
            if (IsFinal)
            {
                output.WriteRawTag(24);
                output.WriteBool(IsFinal);
            }
            if (_unknownFields != null)
                _unknownFields.WriteTo(ref output);
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            int size = 0;
            if (Id != 0)
                size += 1 + CodedOutputStream.ComputeInt32Size(Id);
            // ComputeBytesSize already includes the length prefix. For example, a 100-byte payload
            // needs a 1-byte length, since 100 < 128, so with the tag it costs 1 + 1 + 100 = 102
            // bytes.
            if (Binary.Length != 0)
                size += 1 + CodedOutputStream.ComputeBytesSize(Binary);
            // A true bool is one tag byte plus one value byte.
            if (IsFinal)
                size += 1 + 1;
            if (_unknownFields != null)
                size += _unknownFields.CalculateSize();
            return size;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(FileChunk other)
        {
            if (other == null)
                return;
            // An empty payload in the source keeps the current bytes, and IsFinal can only be
            // switched on by a merge, never back off.
            if (other.Id != 0)
                Id = other.Id;
            if (other.Binary.Length != 0)
                Binary = other.Binary;
            if (other.IsFinal)
                IsFinal = other.IsFinal;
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
            // Reads until ReadTag gives 0; a repeated payload field replaces the earlier bytes
            // rather than appending to them.
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        Id = input.ReadInt32();
                        break;
                    case 18:
                        Binary = input.ReadBytes();
                        break;
                    case 24:
                        IsFinal = input.ReadBool();
                        break;
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Request naming a plugin by id and one of its folders; PluginId is carried as a wrapper
    /// field, so it can be absent (null) as distinct from empty.
    /// </summary>
    public sealed class PluginFolderInfoRequest : IPluginFolderRequest, IMessage<PluginFolderInfoRequest>, IEquatable<PluginFolderInfoRequest>, IDeepCloneable<PluginFolderInfoRequest>, IBufferMessage
    {
        public const int PluginIdFieldNumber = 1;
        public const int FolderIdFieldNumber = 2;

        private static readonly MessageParser<PluginFolderInfoRequest> _parser = new MessageParser<PluginFolderInfoRequest>(() => new PluginFolderInfoRequest());
        /// <summary>
        /// Wrapper codec for field 1 with tag 10 (length-delimited); it writes the string inside a
        /// nested wrapper message rather than as a plain string field.
        /// </summary>
        private static readonly FieldCodec<string> _single_pluginId_codec = FieldCodec.ForClassWrapper<string>(10);

        private UnknownFieldSet _unknownFields;
        private string pluginId_;
        private PluginFolderInfo.Types.PluginFolderId folderId_;

        /// <summary>
        /// Convenience constructor; a null pluginId is stored as is and simply leaves field 1 off
        /// the wire.
        /// </summary>
        public PluginFolderInfoRequest(string pluginId, PluginFolderInfo.Types.PluginFolderId folderId)
        {
            PluginId = pluginId;
            FolderId = folderId;
        }

        [DebuggerNonUserCode]
        public PluginFolderInfoRequest()
        {
        }

        /// <summary>
        /// Strings are immutable, so assigning PluginId shares nothing mutable; the enum is a value
        /// copy.
        /// </summary>
        [DebuggerNonUserCode]
        public PluginFolderInfoRequest(PluginFolderInfoRequest other) : this()
        {
            PluginId = other.PluginId;
            folderId_ = other.folderId_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        public static MessageParser<PluginFolderInfoRequest> Parser => _parser;

        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor => ServerControlReflection.Descriptor.MessageTypes[60];

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        public string PluginId
        {
            get { return pluginId_; }
            set { pluginId_ = value; }
        }

        [DebuggerNonUserCode]
        public PluginFolderInfo.Types.PluginFolderId FolderId
        {
            get { return folderId_; }
            set { folderId_ = value; }
        }

        [DebuggerNonUserCode]
        public PluginFolderInfoRequest Clone()
        {
            return new PluginFolderInfoRequest(this);
        }

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as PluginFolderInfoRequest);
        }

        [DebuggerNonUserCode]
        public bool Equals(PluginFolderInfoRequest other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(other, this))
                return true;
            if (PluginId != other.PluginId)
                return false;
            if (FolderId != other.FolderId)
                return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            int hash = 1;
            // PluginId is tested against null rather than a default value, so an empty string
            // still changes the hash, in step with how it is written.
            if (pluginId_ != null)
                hash ^= PluginId.GetHashCode();
            if ((int)FolderId != 0)
                hash ^= FolderId.GetHashCode();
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
            // The wrapper field is written whenever it is non-null, even for "", while FolderId
            // with numeric value 0 is skipped like any proto3 default.
            if (pluginId_ != null)
                _single_pluginId_codec.WriteTagAndValue(ref output, PluginId);
            if ((int)FolderId != 0)
            {
                output.WriteRawTag(16);
                output.WriteEnum((int)FolderId);
            }
            if (_unknownFields != null)
                _unknownFields.WriteTo(ref output);
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            int size = 0;
            if (pluginId_ != null)
                size += _single_pluginId_codec.CalculateSizeWithTag(PluginId);
            // The enum needs 1 tag byte plus its varint size, for example 2 bytes for any folder
            // value from 1 to 127.
            if ((int)FolderId != 0)
                size += 1 + CodedOutputStream.ComputeEnumSize((int)FolderId);
            if (_unknownFields != null)
                size += _unknownFields.CalculateSize();
            return size;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(PluginFolderInfoRequest other)
        {
            if (other == null)
                return;
            if (other.pluginId_ != null)
            {
                // An incoming non-null id is taken if the current one is null or if the incoming
                // one is non-empty. For example, current "a" with incoming "" stays "a", while
                // current null with incoming "" becomes "".
                if (pluginId_ == null || other.PluginId != "")
                    PluginId = other.PluginId;
            }
            if ((int)other.FolderId != 0)
                FolderId = other.FolderId;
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
                        {
                            string value = _single_pluginId_codec.Read(ref input);
                            // Parsing uses the same rule as MergeFrom, so an empty value read
                            // after a non-empty one for field 1 does not clear it.
                            if (pluginId_ == null || value != "")
                                PluginId = value;
                            break;
                        }
                    case 16:
                        // The raw number is cast straight to the enum, so a value with no named
                        // member is kept as its number rather than rejected.
                        FolderId = (PluginFolderInfo.Types.PluginFolderId)input.ReadEnum();
                        break;
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Request for one file in a plugin folder, with optional chunking settings; field 4 is an
    /// embedded FileTransferSettings message.
    /// </summary>
    public sealed class DownloadPluginFileRequest : IPluginFolderRequest, IMessage<DownloadPluginFileRequest>, IEquatable<DownloadPluginFileRequest>, IDeepCloneable<DownloadPluginFileRequest>, IBufferMessage
    {
        public const int PluginIdFieldNumber = 1;
        public const int FolderIdFieldNumber = 2;
        public const int FileNameFieldNumber = 3;
        public const int TransferSettingsFieldNumber = 4;

        private static readonly MessageParser<DownloadPluginFileRequest> _parser = new MessageParser<DownloadPluginFileRequest>(() => new DownloadPluginFileRequest());
        private static readonly FieldCodec<string> _single_pluginId_codec = FieldCodec.ForClassWrapper<string>(10);
        /// <summary>
        /// Wrapper codec for field 3 with tag 26 (length-delimited), so FileName also tells absent
        /// (null) apart from empty.
        /// </summary>
        private static readonly FieldCodec<string> _single_fileName_codec = FieldCodec.ForClassWrapper<string>(26);

        private UnknownFieldSet _unknownFields;
        private string pluginId_;
        private PluginFolderInfo.Types.PluginFolderId folderId_;
        private string fileName_;
        /// <summary>
        /// Null means no settings were sent; parsing never fills in a default, so readers of
        /// TransferSettings must allow for null.
        /// </summary>
        private FileTransferSettings transferSettings_;

        /// <summary>
        /// Uses a fresh FileTransferSettings.Default, giving chunk size 524,288 and offset 0.
        /// </summary>
        public DownloadPluginFileRequest(string pluginId, PluginFolderInfo.Types.PluginFolderId folderId, string fileName)
            : this(pluginId, folderId, fileName, FileTransferSettings.Default)
        {
        }

        /// <summary>
        /// Stores all four values as given; a null transferSettings leaves field 4 unset.
        /// </summary>
        public DownloadPluginFileRequest(string pluginId, PluginFolderInfo.Types.PluginFolderId folderId, string fileName, FileTransferSettings transferSettings)
        {
            PluginId = pluginId;
            FolderId = folderId;
            FileName = fileName;
            TransferSettings = transferSettings;
        }

        [DebuggerNonUserCode]
        public DownloadPluginFileRequest()
        {
        }

        [DebuggerNonUserCode]
        public DownloadPluginFileRequest(DownloadPluginFileRequest other) : this()
        {
            PluginId = other.PluginId;
            folderId_ = other.folderId_;
            FileName = other.FileName;
            // Settings are deep-cloned, so changing the copy's chunk size or offset does not
            // change the original request.
            transferSettings_ = other.transferSettings_ != null ? other.transferSettings_.Clone() : null;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        public static MessageParser<DownloadPluginFileRequest> Parser => _parser;

        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor => ServerControlReflection.Descriptor.MessageTypes[67];

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        public string PluginId
        {
            get { return pluginId_; }
            set { pluginId_ = value; }
        }

        [DebuggerNonUserCode]
        public PluginFolderInfo.Types.PluginFolderId FolderId
        {
            get { return folderId_; }
            set { folderId_ = value; }
        }

        [DebuggerNonUserCode]
        public string FileName
        {
            get { return fileName_; }
            set { fileName_ = value; }
        }

        [DebuggerNonUserCode]
        public FileTransferSettings TransferSettings
        {
            get { return transferSettings_; }
            set { transferSettings_ = value; }
        }

        [DebuggerNonUserCode]
        public DownloadPluginFileRequest Clone()
        {
            return new DownloadPluginFileRequest(this);
        }

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as DownloadPluginFileRequest);
        }

        [DebuggerNonUserCode]
        public bool Equals(DownloadPluginFileRequest other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(other, this))
                return true;
            if (PluginId != other.PluginId)
                return false;
            if (FolderId != other.FolderId)
                return false;
            if (FileName != other.FileName)
                return false;
            // The static object.Equals returns true when both are null and false when only one is;
            // otherwise it calls FileTransferSettings.Equals.
            if (!Equals(TransferSettings, other.TransferSettings))
                return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            int hash = 1;
            if (pluginId_ != null)
                hash ^= PluginId.GetHashCode();
            if ((int)FolderId != 0)
                hash ^= FolderId.GetHashCode();
            if (fileName_ != null)
                hash ^= FileName.GetHashCode();
            if (transferSettings_ != null)
                hash ^= TransferSettings.GetHashCode();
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
            if (pluginId_ != null)
                _single_pluginId_codec.WriteTagAndValue(ref output, PluginId);
            if ((int)FolderId != 0)
            {
                output.WriteRawTag(16);
                output.WriteEnum((int)FolderId);
            }
            if (fileName_ != null)
                _single_fileName_codec.WriteTagAndValue(ref output, FileName);
            // Tag 34 is field 4, length-delimited; WriteMessage writes the nested message's length
            // and then its body.
            if (transferSettings_ != null)
            {
                output.WriteRawTag(34);
                output.WriteMessage(TransferSettings);
            }
            if (_unknownFields != null)
                _unknownFields.WriteTo(ref output);
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            int size = 0;
            if (pluginId_ != null)
                size += _single_pluginId_codec.CalculateSizeWithTag(PluginId);
            if ((int)FolderId != 0)
                size += 1 + CodedOutputStream.ComputeEnumSize((int)FolderId);
            if (fileName_ != null)
                size += _single_fileName_codec.CalculateSizeWithTag(FileName);
            // ComputeMessageSize counts the length prefix and the body. For example, Default
            // settings have a 4-byte body, so this adds 1 tag + 1 length + 4 = 6 bytes.
            if (transferSettings_ != null)
                size += 1 + CodedOutputStream.ComputeMessageSize(TransferSettings);
            if (_unknownFields != null)
                size += _unknownFields.CalculateSize();
            return size;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(DownloadPluginFileRequest other)
        {
            if (other == null)
                return;
            if (other.pluginId_ != null)
            {
                if (pluginId_ == null || other.PluginId != "")
                    PluginId = other.PluginId;
            }
            if ((int)other.FolderId != 0)
                FolderId = other.FolderId;
            if (other.fileName_ != null)
            {
                if (fileName_ == null || other.FileName != "")
                    FileName = other.FileName;
            }
            // Nested settings are merged field by field into the existing object, creating an
            // empty one first if needed, so zero values in the source settings keep the current
            // ones.
            if (other.transferSettings_ != null)
            {
                if (transferSettings_ == null)
                    TransferSettings = new FileTransferSettings();
                TransferSettings.MergeFrom(other.TransferSettings);
            }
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
                        {
                            string value = _single_pluginId_codec.Read(ref input);
                            if (pluginId_ == null || value != "")
                                PluginId = value;
                            break;
                        }
                    case 16:
                        FolderId = (PluginFolderInfo.Types.PluginFolderId)input.ReadEnum();
                        break;
                    case 26:
                        {
                            string value = _single_fileName_codec.Read(ref input);
                            if (fileName_ == null || value != "")
                                FileName = value;
                            break;
                        }
                    case 34:
                        // Field 4 is merged into any settings object already present rather than
                        // replacing it, so two occurrences in one input are combined as MergeFrom
                        // would combine them.
                        if (transferSettings_ == null)
                            TransferSettings = new FileTransferSettings();
                        input.ReadMessage(TransferSettings);
                        break;
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }
}
