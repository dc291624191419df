using Google.Protobuf;

namespace ZalraVo.Algo.Domain
{
    /// <summary>
    /// One point of a plugin output series; OutputPointWire is its wire form. Metadata is null
    /// for a plain value and a MarkerInfo for a marker point.
    /// </summary>
    public readonly struct OutputPoint
    {
        public OutputPoint(UtcTicks time, double value, IMessage metadata)
        {
            Time = time;
            Value = value;
            Metadata = metadata;
        }

        public UtcTicks Time { get; }

        public double Value { get; }

        public IMessage Metadata { get; }
    }
}
