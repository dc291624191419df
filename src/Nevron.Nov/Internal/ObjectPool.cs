using Nevron.Nov.Internal;

namespace Nevron.Nov.Internal
{
	// Recycler class
	internal class ObjectPool<T> where T : class, INRecyclable, new()
	{
		internal T[] Items;
		internal int FreeCount;
		internal int Capacity;

		internal int MaxSize;

		internal ObjectPool(int maxSize)
		{
			MaxSize = maxSize;
			Items = Nevron.Nov.DataStructures.NArrayHelpers<T>.Empty;
			Capacity = 0;
			FreeCount = 0;
		}

		/// <summary>
		/// Pooled items are handed out last-in first-out, and a new T is created when the pool is
		/// empty. The slot is cleared so the pool keeps no reference to an item in use.
		/// </summary>
		internal T Acquire()
		{
			if (FreeCount == 0)
				return new T();
			else
			{
				T item = Items[--FreeCount];
				Items[FreeCount] = null;

				return item;
			}
		}

		internal void Release(T item)
		{
			// Capacity grows 4, 8, 16 and so on, up to MaxSize. A release that finds the pool full at MaxSize
			// drops the item without recycling it.
			if (FreeCount == Capacity)
			{
				if (FreeCount >= MaxSize) return;

				Capacity = (Capacity == 0) ? 4 : Capacity * 2;
				if (Capacity > MaxSize) Capacity = MaxSize;

				T[] items = new T[Capacity];
				Nevron.Nov.DataStructures.NArrayHelpers<T>.Copy(Items, 0, items, 0, FreeCount);

				Items = items;
			}

			// Recycle runs only for items that are actually kept in the pool.
			item.Recycle();

			Items[FreeCount++] = item;

		}


	}
}
