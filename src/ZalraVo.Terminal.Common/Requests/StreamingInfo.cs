namespace ZalraVo.Terminal.Common.Requests;

/// <summary>
/// Info about index in stream record to continue from.
/// </summary>
[DataContract]
public class StreamingInfo
{
    /// <summary>
    /// All fields are optional on the wire; null BufSize or PosId leaves the choice to the reader.
    /// </summary>
    [DataMember]
    public int? BufSize { get; set; }

    [DataMember]
    public long? PosId { get; set; }

    [DataMember]
    public StreamingDirections Direction { get; set; }
}
