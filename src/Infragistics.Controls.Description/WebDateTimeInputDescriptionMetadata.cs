/*
 * Builds and registers the property-type table for the date-time input description, on top of the
 * mask input base table. EnsureMetadata fills the static table once. The first time a context sees
 * that table, it also registers the types the properties refer to. Register then adds the factory
 * and the table under "WebDateTimeInput".
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Infragistics.Library;

namespace Infragistics.Controls.Description;

#region Infragistics Documentation
/// <name>Infragistics.Controls.Description.WebDateTimeInputDescriptionMetadata</name>
#endregion
public class WebDateTimeInputDescriptionMetadata
{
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
		// The table is marked seen before dependents are registered, so a later or nested call
		// with the same context stops at the check above.
		context.MarkSeen( _metadata );

		DatePartDeltasDescriptionMetadata.Register( context );
		// SpinDelta is typed "ExportedType:DatePartDeltas", so that type's metadata is registered
		// alongside this one.
		WebComponentDateValueChangedEventArgsDescriptionMetadata.Register( context );
	}
	internal static void FillMetadata(Dictionary<string, string> metadata)
	{
		WebMaskInputBaseDescriptionMetadata.FillMetadata(metadata);

		metadata["__qualifiedNameTS"] = "String:DateTimeInput";

		metadata["__tagNameWC"] = "String:igc-date-time-input";

		metadata["InputFormat"] = "String";

		metadata["Value"] = "Date";

		metadata["MinValue"] = "Date";

		metadata["MaxValue"] = "Date";

		metadata["DisplayFormat"] = "String";

		metadata["SpinDelta"] = "ExportedType:DatePartDeltas";

		metadata["SpinLoop"] = "Boolean";

		metadata["Locale"] = "String";

		metadata["ChangeRef"] = "EventRef::change";
	}

	/// <summary>
	/// Registers a new type description constructor to populate values for a new instance  of
	/// object 'WebDateTimeInput'  and adds metadata about types of  properties  contained in the instance 
	/// of the object.
	/// </summary>
	public static void Register(TypeDescriptionContext context)
	{
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebDateTimeInput", () =>
		{
			return new WebDateTimeInputDescription();
		});
		context.Register("WebDateTimeInput", _metadata);
	}
}
