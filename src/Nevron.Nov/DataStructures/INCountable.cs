namespace Nevron.Nov.DataStructures
{
	/// <summary>
	/// Specifies a set that translates to a countable collection.
	/// </summary>
	/// <typeparam name="T">The type of the items.</typeparam>
	public interface INCountable<T>
	{
		/// <summary>
		/// Gets the number of items in the set.
		/// </summary>
		int Count 
		{
			// The number of items currently in the set.
			get; 
		}
	}
}
