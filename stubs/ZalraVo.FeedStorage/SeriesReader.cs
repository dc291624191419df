// Stand-in for the ZalraVo feed storage (ZalraVo.FeedStorage), which is not part of this commit: the bars of a stored series read back, as the backtester reads its feed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZalraVo.Algo.Domain;
using ZalraVo.SeriesStorage.Lmdb;

namespace ZalraVo.FeedStorage
{
    public static class SeriesReader
    {
        /// <summary>
        /// The bars from from to to (UTC) of the series stored in the folder, or else in the first
        /// folder under it that stores it (the online storage keeps one folder a trade server).
        /// </summary>
        public static List<BarData> ReadBars(string folder, FeedCacheKey key, DateTime from, DateTime to)
        {
            var folders = Directory.Exists(folder) ? new[] { folder }.Concat(Directory.GetDirectories(folder)) : Array.Empty<string>();
            foreach (var path in folders)
            {
                using (var storage = new LmdbManager(path, true))
                {
                    if (storage.GetCollections().Contains(key.FullInfo))
                        return storage.Read(key.FullInfo).Where(r => r.Key >= from.Ticks && r.Key <= to.Ticks).Select(r => BarData.Parser.ParseFrom(r.Value)).ToList();
                }
            }
            return new List<BarData>();
        }
    }
}
