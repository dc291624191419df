/*
 * Views an array of 4-byte slots, each either 0 or the position of a separately allocated 96-byte
 * trigger history record. New asks MessageData.NewGroup to allocate a record for one element's
 * slot and returns a direct view on it. The indexer returns a nullable view over the slot itself,
 * so absent elements can be detected with HasValue. Length, Resize and the indexer are gated on
 * the protocol minor version, as in the inline array.
 */
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public struct ContingentOrderTriggerHistoryReportNullArray
    {
        MessageData data_;
        int offset_;
        int protocolMajorVersion_;
        int protocolMinorVersion_;
        public ContingentOrderTriggerHistoryReportNullArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            this.data_ = data;
            this.offset_ = offset;
            this.protocolMajorVersion_ = protocolMajorVersion;
            this.protocolMinorVersion_ = protocolMinorVersion;
        }
        /// <summary>
        /// The element size here is 4, one slot per element. The records themselves come from New.
        /// </summary>
        public void Resize(int length)
        {
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
                data_.ResizeArray(this.offset_, length, 4);
        }
        public int Length { get { return protocolMinorVersion_ > data_.ProtocolMinorVersion ? 0 : data_.GetArrayLength(this.offset_); } }
        public ContingentOrderTriggerHistoryReport New(int index)
        {
            var itemOffset = data_.GetArrayItemOffset(this.offset_, index);
            var groupOffset = data_.NewGroup(itemOffset, 96);
            return new ContingentOrderTriggerHistoryReport(this.data_, groupOffset);
        }
        public ContingentOrderTriggerHistoryReportNull this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new System.Exception("The array of groups cannot be obtained due to protocol version: ContingentOrderTriggerHistoryReport");
                var itemOffset = data_.GetArrayItemOffset(this.offset_, index);
                return new ContingentOrderTriggerHistoryReportNull(this.data_, itemOffset);
            }
        }
    }
}
