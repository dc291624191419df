using System;

using Nevron.Nov.Internal;

namespace Nevron.Nov
{
	////////////////////////////////////////////////////////////////////////////////////
	/// Function Delegate
	/// 
	/// <summary>
	/// A method that takes no arguments and returns no value.
	/// </summary>
	public delegate void Function();
	/// <summary>
	/// A method that takes no arguments and returns a generic result value.
	/// </summary>
	public delegate QResult FunctionResult<QResult>();

	////////////////////////////////////////////////////////////////////////////////////
	/// Function<T> Delegate
	/// 
	/// <summary>
	/// A method that takes one argument and returns no value.
	/// </summary>
	public delegate void Function<T>(T arg);
	/// <summary>
	/// A method that takes one argument and returns a generic result value.
	/// </summary>
	public delegate QResult FunctionResult<QResult, T>(T arg);

	////////////////////////////////////////////////////////////////////////////////////
	/// Function<T1, T2> Delegate
	/// 
	/// <summary>
	/// A method that takes two arguments and returns no value.
	/// </summary>
	public delegate void Function<T1, T2>(T1 arg1, T2 arg2);
	/// <summary>
	/// A method that takes two arguments and returns a generic result value.
	/// </summary>
	public delegate QResult FunctionResult<QResult, T1, T2>(T1 arg1, T2 arg2);
	
	////////////////////////////////////////////////////////////////////////////////////
	/// Function<T1, T2, T3> Delegate
	/// 
	/// <summary>
	/// A method that takes three arguments and returns no value.
	/// </summary>
	public delegate void Function<T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3);
	/// <summary>
	/// A method that takes three arguments and returns a generic result value.
	/// </summary>
	public delegate QResult FunctionResult<QResult, T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3);
}
