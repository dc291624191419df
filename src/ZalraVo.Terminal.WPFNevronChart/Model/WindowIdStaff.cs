/*
 * Maintains window ids on lists of IWindowId items: it removes a window's items, closes the
 * numbering gap a removal leaves and swaps two windows' ids. Each operation holds a lock on the
 * caller's object for its whole run, so every caller touching one list must pass the same lock
 * object.
 */
using System;
using System.Collections.Generic;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public static class WindowIdStaff<T> where T : IWindowId
    {
        public static void RemoveAllByWindowId(ref object locker, List<T> list, int windowId, Action<T> unsubscribeCallBack = null)
        {
            lock (locker)
            {
                if (list == null)
                    return;

                // Walks backwards so removals don't shift items not yet visited. The callback runs
                // before disposal, and only for items that Remove actually took out.
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    T iWindowId = list[i];
                    if (iWindowId.WindowId == windowId)
                    {
                        if (list.Remove(iWindowId))
                        {                            
                           unsubscribeCallBack?.Invoke(iWindowId);                            
                           if (iWindowId is IDisposable disposable)
                           {
                               disposable.Dispose();
                           }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// After a window is removed, each item with a larger id moves down by one. Example: ids 1,
        /// 3, 4 with windowId 2 become 1, 2, 3.
        /// </summary>
        public static void DecreaseWindowIdIfHigher(ref object locker, List<T> list, int windowId)
        {
            lock (locker)
            {
                foreach (T iWindowId in list)
                {
                    if (iWindowId.WindowId > windowId)
                        --iWindowId.WindowId;
                }
            }
        }

        /// <summary>
        /// Swaps the ids in three passes through a placeholder: wndId1 items take ReplacementValue,
        /// wndId2 items take wndId1, then placeholders take wndId2. An item already holding
        /// ReplacementValue would also end up with wndId2.
        /// </summary>
        public static void Switch2WindowsId(ref object locker, List<T> list, int wndId1, int wndId2)
        {
            lock (locker)
            {
                foreach (T iWindowId in list)
                {
                    if (iWindowId.WindowId == wndId1)
                        iWindowId.WindowId = WindowIdConstants.ReplacementValue;
                }

                foreach (T iWindowId in list)
                {
                    if (iWindowId.WindowId == wndId2)
                        iWindowId.WindowId = wndId1;
                }

                foreach (T iWindowId in list)
                {
                    if (iWindowId.WindowId == WindowIdConstants.ReplacementValue)
                        iWindowId.WindowId = wndId2;
                }
            }
        }

    }
}
