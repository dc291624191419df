/*
 * Describes the nav drawer header item element under the type name WebNavDrawerHeaderItem; the
 * description has no properties. Its metadata holds only the client-side name and the tag
 * igc-nav-drawer-header-item. The module class offers a Register method that forwards to the
 * metadata class.
 */
using Infragistics;
using System.Xml.Serialization;
using System.Windows;
using System.Collections.Generic;
using System.ComponentModel;

namespace Infragistics.Controls.Description


{
[System.Runtime.CompilerServices.DontObfuscateAttribute] [System.Runtime.CompilerServices.DontHideAttribute] public  class WebNavDrawerHeaderItemDescription: Description
{

	
	public virtual string Type
	{
		get
		{
			return "WebNavDrawerHeaderItem";
		}
	}
	
	public WebNavDrawerHeaderItemDescription(): base()
	{
	}
	}

public class WebNavDrawerHeaderItemDescriptionMetadata
{
	private static System.Collections.Generic.Dictionary<string, string> _metadata;
	private static void EnsureMetadata(Infragistics.Controls.Description.TypeDescriptionContext context)
	{
		if (_metadata == null)
		{
			_metadata = new System.Collections.Generic.Dictionary<string, string>();
			FillMetadata(_metadata);
		}
		// Returning here skips only MarkSeen; the caller still registers the constructor and the
		// dictionary each time Register runs.
		if (context.HasMetadata(_metadata))
		{
			return ;
		}
		context.MarkSeen(_metadata);
	}
	
	internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
	{
		metadata["__qualifiedNameTS"] = "String:NavDrawerHeaderItem";
		metadata["__tagNameWC"] = "String:igc-nav-drawer-header-item";
	}
	
	public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
	{
		EnsureMetadata(context);
		// Each call of the lambda creates a new WebNavDrawerHeaderItemDescription.
		context.RegisterDescriptionConstructor("WebNavDrawerHeaderItem", () => new WebNavDrawerHeaderItemDescription());
		context.Register("WebNavDrawerHeaderItem", _metadata);
	}
	}
	
	[System.Runtime.CompilerServices.DontObfuscateAttribute] public  class WebNavDrawerHeaderItemDescriptionModule
{
	public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
	{
		WebNavDrawerHeaderItemDescriptionMetadata.Register(context);
	}
	
	}
}
