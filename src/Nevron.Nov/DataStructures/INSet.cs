namespace Nevron.Nov.DataStructures
{
	/// <summary>
	/// Defines a base set type.
	/// </summary>
	/// <typeparam name="T">The type of the items in the set.</typeparam>
	public interface INSet<T> : INCountable<T>, INContains<T>, INIterable<T>
	{
		/// <summary>
		/// Copies the set's contents into an array.
		/// </summary>
		/// <param name="array">The array to copy to.</param>
		/// <param name="arrayIndex">The index to start copying at.</param>
		void CopyTo(T[] array, int arrayIndex);
		
		/// <summary>
		/// Converts the set to an array.
		/// </summary>
		/// <returns>The set converted to a newly created array.</returns>
		T[] ToArray();
	}
}
