namespace ZalraVo.Terminal.BusinessAdapter.Fdk2
{
    /// <summary>
    /// The JSON an order's tag carries when the order belongs to a ladder: {"lid": id}.
    /// </summary>
    internal class LadderId
    {
        public int? lid { get; set; }
    }
}
