/*
 * Describes a nav drawer item, WebNavDrawerItem, with two flags, Disabled and Active. Each setter
 * saves its flag and calls MarkDirty with the property name, which matches the flag's key in the
 * metadata dictionary. The metadata class records the tag igc-nav-drawer-item and types both flags
 * as Boolean, and the module class forwards registration to it.
 */
using Infragistics;
using System.Xml.Serialization;
using System.Windows;
using System.Collections.Generic;
using System.ComponentModel;

namespace Infragistics.Controls.Description


{
[System.Runtime.CompilerServices.DontObfuscateAttribute] [System.Runtime.CompilerServices.DontHideAttribute] public  class WebNavDrawerItemDescription: Description
{
	/// <summary>
	/// Both flags start false and stay false until a setter runs. The two are independent, and
	/// nothing here stops an item from being both disabled and active.
	/// </summary>
	private bool _disabled;
	private bool _active;

	
	public virtual string Type
	{
		get
		{
			return "WebNavDrawerItem";
		}
	}
	
	public WebNavDrawerItemDescription(): base()
	{
	}
	
	[System.Runtime.CompilerServices.ClientName("disabled")] public bool Disabled
	{
		get
		{
			return this._disabled;
		}
		set
		{
			this._disabled = value;
			this.MarkDirty("Disabled");
		}
	}
	
	[System.Runtime.CompilerServices.ClientName("active")] public bool Active
	{
		get
		{
			return this._active;
		}
		set
		{
			this._active = value;
			this.MarkDirty("Active");
		}
	}
	}

public class WebNavDrawerItemDescriptionMetadata
{
	private static System.Collections.Generic.Dictionary<string, string> _metadata;
	private static void EnsureMetadata(Infragistics.Controls.Description.TypeDescriptionContext context)
	{
		if (_metadata == null)
		{
			_metadata = new System.Collections.Generic.Dictionary<string, string>();
			FillMetadata(_metadata);
		}
		if (context.HasMetadata(_metadata))
		{
			return ;
		}
		context.MarkSeen(_metadata);
	}
	
	internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
	{
		// The TS name and the WC tag are type-level keys. Disabled and Active are typed by a bare
		// Boolean, with no value after a colon.
		metadata["__qualifiedNameTS"] = "String:NavDrawerItem";
		metadata["__tagNameWC"] = "String:igc-nav-drawer-item";
		metadata["Disabled"] = "Boolean";
		metadata["Active"] = "Boolean";
	}
	
	public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
	{
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebNavDrawerItem", () => new WebNavDrawerItemDescription());
		context.Register("WebNavDrawerItem", _metadata);
	}
	}
	
	[System.Runtime.CompilerServices.DontObfuscateAttribute] public  class WebNavDrawerItemDescriptionModule
{
	public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
	{
		WebNavDrawerItemDescriptionMetadata.Register(context);
	}
	
	}
}
