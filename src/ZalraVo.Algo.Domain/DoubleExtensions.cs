namespace ZalraVo.Algo.Domain
{
    public static class DoubleExtensions
    {
        /// <summary>
        /// The messages carry NaN in a plain double field that holds no value; this reads such a
        /// field as 0, the way Nullable.GetValueOrDefault reads a missing wrapped value.
        /// </summary>
        public static double GetValueOrDefault(this double value)
        {
            return double.IsNaN(value) ? 0 : value;
        }
    }
}
