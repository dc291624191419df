namespace Nevron.Nov.DataStructures
{
	/// <summary>
	/// Specifies a set that provides functionality to clear its contents.
	/// </summary>
	public interface INClearable
	{
		/// <summary>
		/// Removes all items from the set.
		/// </summary>
		void Clear();
	}
}
