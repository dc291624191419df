using System.Collections.Generic;
using Nevron.Nov.Internal;

namespace Nevron.Nov.DataStructures
{
	//Includes definitions for the C-Sharp interfaces. All C-Sharp collections
	//can be used as a parameter or a return value of any of the library's methods
    public static class NCLRAdapt<T>
	{
        //Converts a .Net IEnumerator to an INIterator.
		public static INIterator<T> ToINIterator(IEnumerator<T> en)
		{
            // The adapter takes the enumerator as given, so advancing either one advances both.
            return new EnumeratorIteratorAdapter<T>(en);
		}

        //Converts a .Net IEnumerable to an INIterable.
        public static INIterable<T> ToINIterable(IEnumerable<T> enumerable)
		{
            return new EnumerableIterableAdapter<T>(enumerable);
		}

        //Converts a .Net Array to an INArray
        public static INArray<T> ToINArray(T[] arr)
		{
			return new ArrayArrayAdapter<T>(arr);
		}

        //Converts an INIterator to a .Net IEnumerator
        public static IEnumerator<T> ToIEnumerator(INIterator<T> it)
		{
            return new IteratorEnumeratorAdapter<T>(it);
		}

        //Converts an INIterable to a .Net IEnumerable
        public static IEnumerable<T>ToIEnumerable(INIterable<T> it) 
		{
			// Each call returns a new adapter around the same iterable.
			return new IteratorEnumerableAdapter<T>(it);
		}
	}
}
