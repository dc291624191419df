/*
 * Six ways of laying out folders for stored feed data, numbered 0 to 5 in declared order.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public enum FeedStorageFolderOptions
    {
        NoHierarchy,
        ServerHierarchy,
        ServerClientHierarchy,
        SingleFolder,
        Year,
        YearMonth,
    }
}
