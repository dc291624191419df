using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Infragistics.Library;

namespace Infragistics.Controls.Description;

#region Infragistics Documentation
/// <name>Infragistics.Controls.Description.WebColumnVisibilityChangingEventArgsDescriptionMetadata</name>
#endregion
public class WebColumnVisibilityChangingEventArgsDescriptionMetadata
{
	/// <summary>
	/// Built on first use and then shared by every context. The same instance goes to HasMetadata,
	/// MarkSeen and Register.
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
		// Marked before the Detail type is registered, so a registration path that leads back here
		// meets the HasMetadata check instead of running again.
		context.MarkSeen( _metadata );

		WebColumnVisibilityChangingEventArgsDetailDescriptionMetadata.Register( context );
	}
	internal static void FillMetadata(Dictionary<string, string> metadata)
	{
		metadata["__qualifiedNameTS"] = "String:ColumnVisibilityChangingEventArgs";
		metadata["__isPlainObject"] = "Boolean";
		metadata["Detail"] = "ExportedType:WebColumnVisibilityChangingEventArgsDetail";
	}

	/// <summary>
	/// Registers a new type description constructor to populate values for a new instance  of
	/// object 'WebColumnVisibilityChangingEventArgs'  and adds metadata about types of  properties 
	/// contained in the instance of the object.
	/// </summary>
	public static void Register(TypeDescriptionContext context)
	{
		// Must run first. On the first call _metadata is still null, and context.Register below
		// would receive null.
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebColumnVisibilityChangingEventArgs", () =>
		{
			return new WebColumnVisibilityChangingEventArgsDescription();
		});
		context.Register("WebColumnVisibilityChangingEventArgs", _metadata);
	}
}
