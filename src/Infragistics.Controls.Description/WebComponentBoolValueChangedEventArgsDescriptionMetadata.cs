using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Infragistics.Library;

namespace Infragistics.Controls.Description;

#region Infragistics Documentation
/// <name>Infragistics.Controls.Description.WebComponentBoolValueChangedEventArgsDescriptionMetadata</name>
#endregion
public class WebComponentBoolValueChangedEventArgsDescriptionMetadata
{
	/// <summary>
	/// Built on first use and shared by every context. The same instance is checked, marked and
	/// registered.
	/// </summary>
	private static Dictionary<string, string> _metadata;
	private static void EnsureMetadata(TypeDescriptionContext context)
	{
		if ( _metadata == null )
		{
			_metadata = new Dictionary<string, string>();
			FillMetadata(_metadata);
		}

		if (  context.HasMetadata( _metadata ) )
		{
			return;
		}
		// No other types are registered after marking. Detail is a plain Boolean.
		context.MarkSeen( _metadata );

	}
	internal static void FillMetadata(Dictionary<string, string> metadata)
	{
		metadata["__qualifiedNameTS"] = "String:ComponentBoolValueChangedEventArgs";
		// Pairs with the bool Detail property. Change both together.
		metadata["Detail"] = "Boolean";
	}

	/// <summary>
	/// Registers a new type description constructor to populate values for a new instance  of
	/// object 'WebComponentBoolValueChangedEventArgs'  and adds metadata about types of  properties 
	/// contained in the instance of the object.
	/// </summary>
	public static void Register(TypeDescriptionContext context)
	{
		// Must run first so _metadata is not null when it reaches context.Register.
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebComponentBoolValueChangedEventArgs", () =>
		{
			return new WebComponentBoolValueChangedEventArgsDescription();
		});
		context.Register("WebComponentBoolValueChangedEventArgs", _metadata);
	}
}
