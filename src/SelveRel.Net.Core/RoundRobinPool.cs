/*
 * Hands out shared items in rotation, creating each slot lazily through the factory with the
 * worker count; calls are serialized by a lock.
 */
namespace SelveRel.Net.Core
{
    internal class RoundRobinPool<T>
        where T : IPoolItem
    {
        private readonly IPoolFactory<T> _factory;
        private int _poolSize;
        private int _workerCnt;
        private int _groupingFactor;
        private int _poolIndex;
        private T[] _pool;
        private readonly object _stateLock = new object();

        public RoundRobinPool(IPoolFactory<T> factory, int poolSize, int workerCnt = 1, int groupingFactor = 1)
        {
            _factory = factory;
            _poolSize = poolSize;
            _groupingFactor = groupingFactor;
            _workerCnt = workerCnt;
            _pool = new T[poolSize];
        }

        public T GetItem()
        {
            lock (_stateLock)
            {
                var poolIndex = _poolIndex++;
                // groupingFactor consecutive calls share a slot: with poolSize 3 and
                // groupingFactor 2, calls 0–1 get slot 0, 2–3 slot 1, 4–5 slot 2, and call 6 wraps
                // to slot 0.
                var poolLoc = (poolIndex / _groupingFactor) % _poolSize;

                if (_pool[poolLoc] == null)
                {
                    _pool[poolLoc] = _factory.Create(_workerCnt);
                }

                return _pool[poolLoc];
            }
        }
    }
}
