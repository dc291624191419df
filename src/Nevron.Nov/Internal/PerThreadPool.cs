namespace Nevron.Nov.Internal
{
  /// <summary>
  /// Represents a per-thread pool (see <see cref="PerThreadPool.Current"/>) which contains pre-allocated <see cref="Nevron.Nov.TrueType.NGlyphRun"/> and <see cref="TextLineLayout"/> instances.
  /// </summary>
  internal class PerThreadPool
  {
    #region Constructors

    internal PerThreadPool(System.Threading.Thread owner, bool isBackground)
    {
      this.owner = owner;
    }

    #endregion

    #region Internal Members

    /// <summary>
    /// Pops the head of the layout list when one is available, otherwise allocates a new layout
    /// owned by this pool. There is no lock here, unlike RentGlyphRun.
    /// </summary>
    internal TextLineLayout RentBuffer()
    {
      if (BufferPool == null)
        return new TextLineLayout(this);

      TextLineLayout pooled = BufferPool;
      BufferPool = pooled.NextPooled;
      return pooled;
    }
    /// <summary>
    /// The run list is guarded by SyncRoot, so a run can be rented while another thread is using
    /// this pool. An empty list allocates a new run owned by this pool.
    /// </summary>
    internal Nevron.Nov.TrueType.NGlyphRun RentGlyphRun()
    {
      lock (SyncRoot)
      {
        if (RunPool == null)
          return new Nevron.Nov.TrueType.NGlyphRun(this);

        Nevron.Nov.TrueType.NGlyphRun pooled = RunPool;
        RunPool = pooled.NextPooled;
        return pooled;
      }
    }

    /// <summary>
    /// Returns the <see cref="PerThreadPool"/> instance, corresponding to the current thread.
    /// If a pool does not yet exist for the current thread, creates a new one.
    /// </summary>
    public static PerThreadPool Current()
    {
      return ForThread(System.Threading.Thread.CurrentThread);
    }

    /// <summary>
    /// Returns the <see cref="PerThreadPool"/> instance, corresponding to the given thread.
    /// If a pool does not yet exist for the given thread, creates a new one.
    /// </summary>
    public static PerThreadPool ForThread(System.Threading.Thread forThread)
    {
      // First lookup without a lock. Writers replace cacheDictionary with a fresh copy instead of
      // changing it in place, so a reader never sees a half-updated map.
      if (cacheDictionary.TryGet(forThread, out PerThreadPool cache))
        return cache;

      // check again in a lock
      lock (lockObject)
      {
        // Checked again under the lock, so two threads racing on the same thread key do not create
        // two pools.
        if (cacheDictionary.TryGet(forThread, out cache))
          return cache;

        cache = new PerThreadPool(forThread, false);

        innerDictionary[forThread] = cache;
        // Publishes a new snapshot built from innerDictionary. Entries are never removed, so a
        // pool lives as long as the process.
        cacheDictionary = new Nevron.Nov.DataStructures.NMap<System.Threading.Thread, PerThreadPool>(innerDictionary);

        return cache;
      }
    }

    #endregion

    #region Private Members

    /// <summary>
    /// Contains the pools for all threads
    /// </summary>
    private static Nevron.Nov.DataStructures.NMap<System.Threading.Thread, PerThreadPool> cacheDictionary = new Nevron.Nov.DataStructures.NMap<System.Threading.Thread, PerThreadPool>(); // the real cache dictionary
    private static Nevron.Nov.DataStructures.NMap<System.Threading.Thread, PerThreadPool> innerDictionary = new Nevron.Nov.DataStructures.NMap<System.Threading.Thread, PerThreadPool>(); // a temp dictionary used while adding
    private static object lockObject = new object();

    #endregion

    #region Internal Fields

    internal const int MaxPoolSize = 256;

    internal object SyncRoot = new object();
    internal TextLineLayout BufferPool = null;
    internal Nevron.Nov.TrueType.NGlyphRun RunPool = null;
    internal CharClass[] Buckets = new CharClass[256];

    #endregion

    #region Private Fields

    private System.Threading.Thread owner;

    #endregion
  }
}
