/*
 * Describes overlay settings: a target of any type, position and scroll strategies held as nested
 * descriptions, and three flags for modal display and for closing on an outside click or on
 * Escape. Each setter stores its value and calls MarkDirty with the property name. The metadata
 * types the target as Unknown, the strategies as exported description types and the flags as
 * Boolean. Registering this type also registers the metadata of the two strategy description
 * types, after this type is marked seen.
 */
using Infragistics;
using System.Xml.Serialization;
using System.Windows;
using System.Collections.Generic;
using System.ComponentModel;

namespace Infragistics.Controls.Description


{
[System.Runtime.CompilerServices.DontObfuscateAttribute] [System.Runtime.CompilerServices.DontHideAttribute] public  class WebOverlaySettingsDescription: Description
{
	/// <summary>
	/// Target is a plain object with no type restriction, matching its Unknown entry in the
	/// metadata. It may hold any value, including null.
	/// </summary>
	private object _target;
	/// <summary>
	/// Both strategies are null until set; the description holds only references to them.
	/// </summary>
	private WebPositionStrategyDescription _positionStrategy;
	private WebScrollStrategyDescription _scrollStrategy;
	/// <summary>
	/// The three flags start false until their setters run.
	/// </summary>
	private bool _modal;
	private bool _closeOnOutsideClick;
	private bool _closeOnEscape;

	
	public virtual string Type
	{
		get
		{
			return "WebOverlaySettings";
		}
	}
	
	public WebOverlaySettingsDescription(): base()
	{
	}
	
	[System.Runtime.CompilerServices.ClientName("target")] public object Target
	{
		get
		{
			return this._target;
		}
		set
		{
			this._target = value;
			this.MarkDirty("Target");
		}
	}
	
	[System.Runtime.CompilerServices.ClientName("positionStrategy")] public WebPositionStrategyDescription PositionStrategy
	{
		get
		{
			return this._positionStrategy;
		}
		set
		{
			this._positionStrategy = value;
			this.MarkDirty("PositionStrategy");
		}
	}
	
	[System.Runtime.CompilerServices.ClientName("scrollStrategy")] public WebScrollStrategyDescription ScrollStrategy
	{
		get
		{
			return this._scrollStrategy;
		}
		set
		{
			this._scrollStrategy = value;
			this.MarkDirty("ScrollStrategy");
		}
	}
	
	[System.Runtime.CompilerServices.ClientName("modal")] public bool Modal
	{
		get
		{
			return this._modal;
		}
		set
		{
			this._modal = value;
			this.MarkDirty("Modal");
		}
	}
	
	[System.Runtime.CompilerServices.ClientName("closeOnOutsideClick")] public bool CloseOnOutsideClick
	{
		get
		{
			return this._closeOnOutsideClick;
		}
		set
		{
			this._closeOnOutsideClick = value;
			this.MarkDirty("CloseOnOutsideClick");
		}
	}
	
	[System.Runtime.CompilerServices.ClientName("closeOnEscape")] public bool CloseOnEscape
	{
		get
		{
			return this._closeOnEscape;
		}
		set
		{
			this._closeOnEscape = value;
			this.MarkDirty("CloseOnEscape");
		}
	}
	}

public class WebOverlaySettingsDescriptionMetadata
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
		// MarkSeen comes before the two strategy registrations, so the mark is in place before
		// either of them runs.
		context.MarkSeen(_metadata);
		Infragistics.Controls.Description.WebPositionStrategyDescriptionMetadata.Register(context);
		Infragistics.Controls.Description.WebScrollStrategyDescriptionMetadata.Register(context);
	}
	
	internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
	{
		metadata["__qualifiedNameTS"] = "String:OverlaySettings";
		metadata["__packageNameWC"] = "String:grids";
		// The bare Boolean value carries no data after a colon, unlike the String: entries above
		// it.
		metadata["__isPlainObject"] = "Boolean";
		metadata["Target"] = "Unknown";
		metadata["PositionStrategy"] = "ExportedType:WebPositionStrategy";
		metadata["ScrollStrategy"] = "ExportedType:WebScrollStrategy";
		metadata["Modal"] = "Boolean";
		metadata["CloseOnOutsideClick"] = "Boolean";
		metadata["CloseOnEscape"] = "Boolean";
	}
	
	public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
	{
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebOverlaySettings", () => new WebOverlaySettingsDescription());
		context.Register("WebOverlaySettings", _metadata);
	}
	}
}
