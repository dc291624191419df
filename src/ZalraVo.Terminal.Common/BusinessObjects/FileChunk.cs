/*
 * Describes one numbered chunk of a split file: its bytes, offset and length, together with the
 * file's id, size and chunk count, and a short text form.
 */
using System;
using ZalraVo.Terminal.Common.Miscellaneous;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    [Obsolete]
    public class FileChunk
    {
        public string FileId { get; set; }

        public int ChunkId { get; set; }

        public int TotalChunks { get; set; }

        public int FileSize { get; set; }

        public byte[] FileBytes { get; set; }

        public int StartPos { get; set; }

        public int Length { get; set; }

        /// <summary>
        /// ChunkId counts from zero, so with TotalChunks = 4 only chunk 3 is last.
        /// </summary>
        public bool IsLast => ChunkId == TotalChunks - 1;

        /// <summary>
        /// Leaves out the byte payload, StartPos and Length.
        /// </summary>
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            sb.AppendFormat("FileId = {0}", FileId);
            sb.AppendFormat(", ChunkId = {0}", ChunkId);
            sb.AppendFormat(", TotalChunks = {0}", TotalChunks);
            sb.AppendFormat(", FileSize = {0}", FileSize);
            sb.AppendFormat(", IsLast = {0}", IsLast);
            return sb.ToString();
        }
    }
}
