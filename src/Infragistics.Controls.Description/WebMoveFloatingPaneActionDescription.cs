/*
 * Describes a pane drag action of the kind WebMoveFloatingPaneAction, with an action type string
 * and the pane's old and new locations held as nested point descriptions. It derives from
 * WebPaneDragActionDescription and overrides Type, so the name it reports is this subclass's own.
 * Its metadata takes the base class's keys first and then adds its own. Registering it also
 * registers WebDockManagerPointDescription's metadata, since both location properties hold that
 * type.
 */
using Infragistics;
using System.Xml.Serialization;
using System.Windows;
using System.Collections.Generic;
using System.ComponentModel;

namespace Infragistics.Controls.Description


{
[System.Runtime.CompilerServices.DontObfuscateAttribute] [System.Runtime.CompilerServices.DontHideAttribute] public  class WebMoveFloatingPaneActionDescription: WebPaneDragActionDescription
{

	
	public override string Type
	{
		get
		{
			return "WebMoveFloatingPaneAction";
		}
	}
	
	public WebMoveFloatingPaneActionDescription(): base()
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
			// Each setter stores the value and then calls MarkDirty with the C# property name,
			// which is also this property's key in the metadata dictionary. The call is made even
			// when the new value equals the old one.
			this._actionType = value;
			this.MarkDirty("ActionType");
		}
	}
	
	private WebDockManagerPointDescription _oldLocation;
	[System.Runtime.CompilerServices.ClientName("oldLocation")] public WebDockManagerPointDescription OldLocation
	{
		get
		{
			return this._oldLocation;
		}
		set
		{
			this._oldLocation = value;
			this.MarkDirty("OldLocation");
		}
	}
	
	private WebDockManagerPointDescription _newLocation;
	[System.Runtime.CompilerServices.ClientName("newLocation")] public WebDockManagerPointDescription NewLocation
	{
		get
		{
			return this._newLocation;
		}
		set
		{
			this._newLocation = value;
			this.MarkDirty("NewLocation");
		}
	}
	}

public class WebMoveFloatingPaneActionDescriptionMetadata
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
		// Runs after MarkSeen, so the point type is registered only on a pass that did not return
		// early above.
		Infragistics.Controls.Description.WebDockManagerPointDescriptionMetadata.Register(context);
	}
	
	internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
	{
		// The base class's keys go in first, so the assignments below overwrite any key that both
		// write.
		WebPaneDragActionDescriptionMetadata.FillMetadata(metadata);
		metadata["__qualifiedNameTS"] = "String:MoveFloatingPaneAction";
		metadata["ActionType"] = "(wc:Type)ExportedType:string:PaneDragActionType";
		// Lists the four allowed ActionType names, separated by semicolons.
		metadata["ActionType@names"] = "FloatPane;MoveFloatingPane;DockPane;MoveTab";
		metadata["OldLocation"] = "ExportedType:WebDockManagerPoint";
		metadata["NewLocation"] = "ExportedType:WebDockManagerPoint";
	}
	
	public static void Register(Infragistics.Controls.Description.TypeDescriptionContext context)
	{
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebMoveFloatingPaneAction", () => new WebMoveFloatingPaneActionDescription());
		context.Register("WebMoveFloatingPaneAction", _metadata);
	}
	}
}
