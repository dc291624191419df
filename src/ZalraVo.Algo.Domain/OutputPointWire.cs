namespace ZalraVo.Algo.Domain
{
    public partial class OutputPointWire
    {
        /// <summary>
        /// The point this wire form carries: a marker point unpacks its MarkerInfo from Metadata,
        /// a plain value has none.
        /// </summary>
        public OutputPoint Unpack()
        {
            var metadata = Type == Types.Type.Marker && !Metadata.IsEmpty ? MarkerInfo.Parser.ParseFrom(Metadata) : null;
            return new OutputPoint(new UtcTicks(Time), Value, metadata);
        }
    }
}
