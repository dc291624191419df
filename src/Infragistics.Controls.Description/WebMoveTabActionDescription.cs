/*
 * Describes the WebMoveTabAction drag action: an action type string plus the tab's old and new
 * index, both held as doubles. Like the other pane drag actions, it derives from
 * WebPaneDragActionDescription, overrides Type, and builds its metadata on top of the base class's
 * keys. Its EnsureMetadata registers no dependent types, because every property here is a string
 * or a number.
 */
using Infragistics;
using System.Xml.Serialization;
using System.Windows;
using System.Collections.Generic;
using System.ComponentModel;

namespace Infragistics.Controls.Description


{
[System.Runtime.CompilerServices.DontObfuscateAttribute] [System.Runtime.CompilerServices.DontHideAttribute] public  class WebMoveTabActionDescription: WebPaneDragActionDescription
{

	
	public override string Type
	{
		get
		{
			return "WebMoveTabAction";
		}
	}
	
	public WebMoveTabActionDescription(): base()
	{
	}
	
	private string _actionType;
	[System.Runtime.CompilerServices.ClientName("actionType")] public string ActionType
	{
		get
		{
			return this._actionType;
		}
		set
		{
			this._actionType = value;
			this.MarkDirty("ActionType");
		}
	}
	
	private double _oldIndex;
	/// <summary>
	/// Indexes are doubles, matching the Number:double kind recorded for them in the metadata. A
	/// new instance holds 0 for both until they are set.
	/// </summary>
	[System.Runtime.CompilerServices.ClientName("oldIndex")] public double OldIndex
	{
		get
		{
			return this._oldIndex;
		}
		set
		{
			this._oldIndex = value;
			this.MarkDirty("OldIndex");
		}
	}
	
	private double _newIndex;
	[System.Runtime.CompilerServices.ClientName("newIndex")] public double NewIndex
	{
		get
		{
			return this._newIndex;
		}
		set
		{
			this._newIndex = value;
			this.MarkDirty("NewIndex");
		}
	}
	}

public class WebMoveTabActionDescriptionMetadata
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
		// Base keys come first, then this type's own, so a key written in both places ends with
		// the value assigned here; for example, __qualifiedNameTS ends as String:MoveTabAction.
		WebPaneDragActionDescriptionMetadata.FillMetadata(metadata);
		metadata["__qualifiedNameTS"] = "String:MoveTabAction";
		metadata["ActionType"] = "(wc:Type)ExportedType:string:PaneDragActionType";
		metadata["ActionType@names"] = "FloatPane;MoveFloatingPane;DockPane;MoveTab";
		metadata["OldIndex"] = "Number:double";
		metadata["NewIndex"] = "Number:double";
	}
	
	public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
	{
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebMoveTabAction", () => new WebMoveTabActionDescription());
		context.Register("WebMoveTabAction", _metadata);
	}
	}
}
