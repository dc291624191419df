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
			// Starts from the clamped index start + count, so the walk goes down to index 0, not
			// down to start.
			StartIndex = NMath.Clamp(0, items.Length - 1, start + count);
			Length = NMath.Clamp(0, items.Length - StartIndex, count);
			Index = StartIndex;

			CurrentItem = default(T);
		}

		public bool MoveNext()
		{
			// Length is not checked here; iteration always runs from StartIndex down to index 0.
			if(Index >= 0)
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
