/*
 * Wraps a ReaderWriterLockSlim behind ILockableObject, with no recursion by default. ReadLock and
 * WriteLock wait with an infinite timeout (-1). TryReadLock and TryWriteLock return false at once
 * when the lock is taken, and the Is* checks report only whether the calling thread holds the
 * lock. Each unlock must follow a matching lock on the same thread, because ReaderWriterLockSlim
 * throws SynchronizationLockException otherwise.
 */
using System.Threading;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.Common
{
    public class LockableObject : ILockableObject
    {
        private readonly ReaderWriterLockSlim _locker;

        public LockableObject()
        {
            _locker = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
        }

        public LockableObject(LockRecursionPolicy recPol)
        {
            _locker = new ReaderWriterLockSlim(recPol);
        }

        public void ReadLock()
        {
            _locker.TryEnterReadLock(-1);
        }

        public void ReadUnlock()
        {
            _locker.ExitReadLock();
        }

        public bool TryReadLock()
        {
            return _locker.TryEnterReadLock(0);
        }

        public bool IsReadLocked()
        {
            return _locker.IsReadLockHeld;
        }

        public void WriteLock()
        {
            _locker.TryEnterWriteLock(-1);
        }

        public void WriteUnlock()
        {
            _locker.ExitWriteLock();
        }

        public bool TryWriteLock()
        {
            return _locker.TryEnterWriteLock(0);
        }

        public bool IsWriteLocked()
        {
            return _locker.IsWriteLockHeld;
        }
    }
}
