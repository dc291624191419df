/*
 * Time units stored as a byte, from None (0) through Year (7).
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum TimeInterval : byte
    {
        None,
        Second,
        Minute,
        Hour,
        Day,
        Week,
        Month,
        Year
    }
}
