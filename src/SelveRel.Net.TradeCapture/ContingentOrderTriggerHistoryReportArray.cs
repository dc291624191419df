/*
 * Views an inline array of 96-byte trigger history records inside a MessageData buffer. It hands
 * out a ContingentOrderTriggerHistoryReport positioned on each element. Access is gated by the
 * protocol minor version the array was declared with: when that version exceeds the buffer's,
 * Length reports 0, Resize does nothing and the indexer throws.
 */
using SelveRel.Net.Core;

namespace SelveRel.Net.TradeCapture
{
    public struct ContingentOrderTriggerHistoryReportArray
    {
        MessageData data_;
        int offset_;
        int protocolMajorVersion_;
        int protocolMinorVersion_;
        public ContingentOrderTriggerHistoryReportArray(MessageData data, int offset, int protocolMajorVersion = 0, int protocolMinorVersion = 0)
        {
            this.data_ = data;
            this.offset_ = offset;
            this.protocolMajorVersion_ = protocolMajorVersion;
            this.protocolMinorVersion_ = protocolMinorVersion;
        }
        /// <summary>
        /// The element size of 96 matches the record layout, whose last field starts at offset 88
        /// and takes 8 bytes.
        /// </summary>
        public void Resize(int length)
        {
            if (protocolMinorVersion_ <= data_.ProtocolMinorVersion)
                data_.ResizeArray(this.offset_, length, 96);
        }
        public int Length { get { return protocolMinorVersion_ > data_.ProtocolMinorVersion ? 0 : data_.GetArrayLength(this.offset_); } }
        public ContingentOrderTriggerHistoryReport this[int index]
        {
            get
            {
                if (protocolMinorVersion_ > data_.ProtocolMinorVersion)
                    throw new System.Exception("The array of groups cannot be obtained due to protocol version: ContingentOrderTriggerHistoryReport");
                var groupOffset = data_.GetArrayItemOffset(this.offset_, index);
                return new ContingentOrderTriggerHistoryReport(this.data_, groupOffset);
            }
        }
    }
}
