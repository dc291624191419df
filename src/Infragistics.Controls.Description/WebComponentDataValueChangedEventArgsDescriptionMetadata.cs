using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Infragistics.Library;

namespace Infragistics.Controls.Description;

#region Infragistics Documentation
/// <name>Infragistics.Controls.Description.WebComponentDataValueChangedEventArgsDescriptionMetadata</name>
#endregion
public class WebComponentDataValueChangedEventArgsDescriptionMetadata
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
		// Nothing further is registered after marking, since Detail has no described type.
		context.MarkSeen( _metadata );

	}
	internal static void FillMetadata(Dictionary<string, string> metadata)
	{
		metadata["__qualifiedNameTS"] = "String:ComponentDataValueChangedEventArgs";
		// Unknown pairs with the Object-typed Detail property.
		metadata["Detail"] = "Unknown";
	}

	/// <summary>
	/// Registers a new type description constructor to populate values for a new instance  of
	/// object 'WebComponentDataValueChangedEventArgs'  and adds metadata about types of  properties 
	/// contained in the instance of the object.
	/// </summary>
	public static void Register(TypeDescriptionContext context)
	{
		// Must run first so _metadata is not null when it reaches context.Register.
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebComponentDataValueChangedEventArgs", () =>
		{
			return new WebComponentDataValueChangedEventArgsDescription();
		});
		context.Register("WebComponentDataValueChangedEventArgs", _metadata);
	}
}
