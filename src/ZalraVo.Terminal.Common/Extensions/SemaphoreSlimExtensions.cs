/*
 * Awaits a slot of a SemaphoreSlim and returns an object that gives it back when disposed, for use
 * in a using block. Each Dispose calls Release once. If the wait is cancelled, WaitAsync throws,
 * no lock object is created and nothing is released.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZalraVo.Terminal.Common.Extensions;

public static class SemaphoreSlimExtensions
{
    public static async Task<IDisposable> LockAsync(this SemaphoreSlim locker)
    {
        await locker.WaitAsync();
        return new SemaphoreSlimLock(locker);
    }

    public static async Task<IDisposable> LockAsync(this SemaphoreSlim locker, CancellationToken cancellationToken)
    {
        await locker.WaitAsync(cancellationToken);
        return new SemaphoreSlimLock(locker);
    }

    private readonly struct SemaphoreSlimLock : IDisposable
    {
        private readonly SemaphoreSlim _locker;

        internal SemaphoreSlimLock(SemaphoreSlim locker)
        {
            _locker = locker;
        }

        public void Dispose()
        {
            _locker.Release();
        }
    }
}
