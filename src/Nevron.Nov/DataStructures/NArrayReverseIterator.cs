namespace Nevron.Nov.DataStructures
{
	//An iterator, which loops through an array in the reverse order
	public class NArrayReverseIterator<T> : INIterator<T>
	{
		internal T[] Items;
		internal int Index;							//current enumator index
		internal int StartIndex;							//start index
		internal int Length;							//elements
		internal T CurrentItem;

		public NArrayReverseIterator(T[] items)
		{  
			Items = items;
			Length = items.Length;
			// For an empty array StartIndex is -1, so the first MoveNext returns false.
			StartIndex = Length - 1;
			Index = StartIndex;

			CurrentItem = default(T);
		}

		public NArrayReverseIterator(T[] items, int count)
		{
			Items = items;
			Length = NMath.Clamp(0, items.Length, count);
			StartIndex= Length - 1;
			Index = StartIndex;

			CurrentItem = default(T);
		}

		public NArrayReverseIterator(T[] items, int start, int count)
		{
			Items = items;
			// Starts from the clamped index start + count - 1, so the walk goes down to start.
			StartIndex = NMath.Clamp(0, items.Length - 1, start + count - 1);
			Length = NMath.Clamp(0, StartIndex + 1, System.Math.Min(count, StartIndex - start + 1));
			Index = StartIndex;

			CurrentItem = default(T);
		}

		public bool MoveNext()
		{
			// Iteration runs from StartIndex down through Length elements.
			if(Index >= 0 && Index > StartIndex - Length)
			{
				CurrentItem = Items[Index--];
				return true;
			}
			
			CurrentItem = default(T);
			return false;
		}

		public void Reset()
		{ 
			Index = StartIndex;
			
			CurrentItem = default(T);
		}

		public T Current
		{
			get{ return CurrentItem; }
		}
	}
}
