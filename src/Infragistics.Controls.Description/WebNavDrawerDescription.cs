/*
 * Describes the nav drawer element, WebNavDrawer, with a Position string and an Open flag. Each
 * setter stores its value and calls MarkDirty with the property name. The metadata dictionary
 * types Position as a named string and Open as Boolean. WebNavDrawerDescriptionModule wraps the
 * metadata registration in one Register call.
 */
using Infragistics;
using System.Xml.Serialization;
using System.Windows;
using System.Collections.Generic;
using System.ComponentModel;

namespace Infragistics.Controls.Description


{
[System.Runtime.CompilerServices.DontObfuscateAttribute] [System.Runtime.CompilerServices.DontHideAttribute] public  class WebNavDrawerDescription: Description
{
	/// <summary>
	/// Position is held as a plain string, and the allowed names appear only in the metadata's
	/// Position@names entry. The field stays null until it is set.
	/// </summary>
	private string _position;
	private bool _open;

	
	public virtual string Type
	{
		get
		{
			return "WebNavDrawer";
		}
	}
	
	public WebNavDrawerDescription(): base()
	{
	}
	
	[System.Runtime.CompilerServices.ClientName("position")] public string Position
	{
		get
		{
			return this._position;
		}
		set
		{
			this._position = value;
			this.MarkDirty("Position");
		}
	}
	
	[System.Runtime.CompilerServices.ClientName("open")] public bool Open
	{
		get
		{
			return this._open;
		}
		set
		{
			this._open = value;
			this.MarkDirty("Open");
		}
	}
	}

public class WebNavDrawerDescriptionMetadata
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
		metadata["__qualifiedNameTS"] = "String:NavDrawer";
		metadata["__tagNameWC"] = "String:igc-nav-drawer";
		metadata["Position"] = "ExportedType:string:NavDrawerPosition";
		// Five names, Top, Bottom, Start, End and Relative, separated by semicolons.
		metadata["Position@names"] = "Top;Bottom;Start;End;Relative";
		metadata["Open"] = "Boolean";
	}
	
	public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
	{
		// The shared dictionary is ensured before it is passed to context.Register, so that call
		// never receives null.
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebNavDrawer", () => new WebNavDrawerDescription());
		context.Register("WebNavDrawer", _metadata);
	}
	}
	
	[System.Runtime.CompilerServices.DontObfuscateAttribute] public  class WebNavDrawerDescriptionModule
{
	public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
	{
		WebNavDrawerDescriptionMetadata.Register(context);
	}
	
	}
}
