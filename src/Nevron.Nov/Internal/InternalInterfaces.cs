using Nevron.Nov.DataStructures;

namespace Nevron.Nov.Internal
{
	/// <summary>
	/// An object with a length that can be compacted.
	/// </summary>
	internal interface IResizable
	{
		/// <summary>
		/// Current length of the object.
		/// </summary>
		int Length
		{
			get;
		}

		/// <summary>
		/// Shrinks the object's storage.
		/// </summary>
		void Compact();
	}

	/// <summary>
	/// An object that can be started and stopped.
	/// </summary>
	internal interface IStartable
	{
		void Start();

		void Stop();
	}

	/// <summary>
	/// A comparer with greater-than and strictly-greater-than semantics.
	/// </summary>
	internal interface IOrderedComparer<T> : INGreaterThanComparer<T>, IItemEquality<T>
	{
		/// <summary>
		/// Adds a strictly-greater-than test alongside the IsGreaterThan inherited from
		/// INGreaterThanComparer.
		/// </summary>
		bool IsStrictlyGreaterThan(T a, T b);
	}
}
