/*
 * Declares separate read and write lock members, each with lock, unlock, non-blocking try and
 * state query.
 */
namespace ZalraVo.Terminal.Common.Interfaces
{
    public interface ILockableObject
    {
        void ReadLock();

        void ReadUnlock();

        bool TryReadLock();

        bool IsReadLocked();


        void WriteLock();

        void WriteUnlock();

        bool TryWriteLock();

        bool IsWriteLocked();
    }
}
