using System;

using Nevron.Nov.Internal;

namespace Nevron.Nov
{
	////////////////////////////////////////////////////////////////////////////////////
	/// INDeeplyCloneable Interface
	/// 
	/// <summary>
	/// Defined a type of object capable of deep cloning.
	/// </summary>
	public interface INDeeplyCloneable
	{
		/// <summary>
		/// Creates a new object this the same character as this.
		/// </summary>
		object DeepClone();
	}

	////////////////////////////////////////////////////////////////////////////////////
	/// INRecyclable Interface
	/// 
	/// <summary>
	/// Defined a recyclable object capable of recycling itself.
	/// </summary>
	public interface INRecyclable
	{
		/// <summary>
		/// Recycles this object's contents so it can be resued.
		/// </summary>
		void Recycle();
	}

	////////////////////////////////////////////////////////////////////////////////////
	/// INTimeSpanConvertable Interface
	/// 
	/// <summary>
	/// Converts this object to a TimeSpan object.
	/// </summary>
	public interface INTimeSpanConvertable
	{
		/// <summary>
		/// Returns a TimeSpan object representing this object.
		/// </summary>
		/// <returns>A TimeSpan object</returns>
		TimeSpan ToTimeSpan();
	}
}
