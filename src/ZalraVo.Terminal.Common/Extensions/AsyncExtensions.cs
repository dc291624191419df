/*
 * Runs an async delegate over every item of a collection, with at most maxParallelism partitions
 * working at once. Each partition awaits its items one after another inside its own Task.Run. Both
 * overloads complete when all partitions finish, and the first overload also gathers the delegate
 * results.
 */
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZalraVo.Terminal.Common.Extensions
{
    public static class AsyncExtensions
    {
        public static async Task<ICollection<TOut>> ForEachAsync<TIn, TOut>(this ICollection<TIn> source, Func<TIn, Task<TOut>> taskFactory, int maxParallelism)
        {
            if (source.Count == 0)
                return Array.Empty<TOut>();

            // Example: 10 items with maxParallelism 4 give 4 partitions, 2 items give 2, and a
            // maxParallelism below 1 is treated as 1.
            if (maxParallelism < 1) maxParallelism = 1;
            int partitionCount = source.Count < maxParallelism ? source.Count : maxParallelism;

            // Results are concatenated partition by partition, so their order need not match the
            // source order.
            return (await Task.WhenAll(Partitioner.Create(source).GetPartitions(partitionCount).Select(partition => Task.Run(async () =>
            {
                var results = new List<TOut>(source.Count / partitionCount);
                using (partition)
                {
                    while (partition.MoveNext())
                        results.Add(await taskFactory(partition.Current));
                }
                return results;
            })))).SelectMany(r => (IEnumerable<TOut>)r).ToArray();
        }

        public static Task ForEachAsync<TIn>(this ICollection<TIn> source, Func<TIn, Task> taskFactory, int maxParallelism)
        {
            if (source.Count == 0)
                return Task.CompletedTask;

            if (maxParallelism < 1) maxParallelism = 1;
            int partitionCount = source.Count < maxParallelism ? source.Count : maxParallelism;

            return Task.WhenAll(Partitioner.Create(source).GetPartitions(partitionCount).Select(partition => Task.Run(async () =>
            {
                using (partition)
                {
                    while (partition.MoveNext())
                        await taskFactory(partition.Current);
                }
            })));
        }
    }
}
