/*
 * Wraps ReaderWriterLockSlim read, write and upgradeable-read locks in disposable structs so a
 * using block releases the lock it took. Each extension method creates a struct whose constructor
 * enters the lock and whose Dispose exits it. Because each Dispose call performs one exit, it must
 * run exactly once per struct and on the thread that entered.
 */
using System;
using System.Threading;

namespace ZalraVo.Terminal.Common.Extensions;

public static class ReaderWriterLockSlimExtensions
{
    public static ReadLock ReaderLock(this ReaderWriterLockSlim locker)
    {
        return new ReadLock(locker);
    }

    public static WriteLock WriterLock(this ReaderWriterLockSlim locker)
    {
        return new WriteLock(locker);
    }

    public static UpgradeableReadeLock UpgradeableReaderLock(this ReaderWriterLockSlim locker)
    {
        return new UpgradeableReadeLock(locker);
    }

    public struct ReadLock : IDisposable
    {
        readonly ReaderWriterLockSlim locker;

        internal ReadLock(ReaderWriterLockSlim locker)
        {
            // The lock is entered before the struct exists, so if entering throws there is nothing
            // to dispose.
            locker.EnterReadLock();
            this.locker = locker;
        }
        public void Dispose() => locker.ExitReadLock();
    }

    public struct WriteLock : IDisposable
    {
        readonly ReaderWriterLockSlim locker;

        internal WriteLock(ReaderWriterLockSlim locker)
        {
            locker.EnterWriteLock();
            this.locker = locker;
        }
        public void Dispose() => locker.ExitWriteLock();
    }

    public struct UpgradeableReadeLock : IDisposable
    {
        readonly ReaderWriterLockSlim locker;

        internal UpgradeableReadeLock(ReaderWriterLockSlim locker)
        {
            locker.EnterUpgradeableReadLock();
            this.locker = locker;
        }
        public void Dispose() => locker.ExitUpgradeableReadLock();
    }
}
