/*
 * Describes a float-pane drag action by adding an action type, a location and a size to the pane
 * drag action description. FillMetadata copies the base drag action entries and then adds its own.
 * Once the context is marked, EnsureMetadata registers the point type used by Location. Register
 * then adds the constructor and the metadata under the name that the overriding Type property
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{

	public class WebFloatPaneActionDescriptionMetadata
	{

		private static Dictionary<string, string> _metadata;

		private static void EnsureMetadata(TypeDescriptionContext context)
		{
			if (_metadata == null)
			{
				_metadata = new Dictionary<string, string>();
				FillMetadata(_metadata);
			}
			if (context.HasMetadata(_metadata))
			{
				return;
			}
			context.MarkSeen(_metadata);
			// Only the point type is registered here. The Register method of the base drag action
			// type is not called.
			WebDockManagerPointDescriptionMetadata.Register(context);
		}

		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			// Base entries are written first, so the qualified name and properties set below
			// replace any base values that use the same keys.
			WebPaneDragActionDescriptionMetadata.FillMetadata(metadata);
			metadata["__qualifiedNameTS"] = "String:FloatPaneAction";
			metadata["ActionType"] = "(wc:Type)ExportedType:string:PaneDragActionType";
			// Four names are listed, separated by semicolons. The ActionType setter stores any
			// string without checking it against them.
			metadata["ActionType@names"] = "FloatPane;MoveFloatingPane;DockPane;MoveTab";
			metadata["Location"] = "ExportedType:WebDockManagerPoint";
			metadata["Width"] = "Number:double";
			metadata["Height"] = "Number:double";
		}

		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebFloatPaneAction", () => { return new WebFloatPaneActionDescription(); });
			context.Register("WebFloatPaneAction", _metadata);
		}
	}

	#region WebFloatPaneActionDescription

	[DontHide]
	[DontObfuscate]
	public class WebFloatPaneActionDescription : WebPaneDragActionDescription
	{
		public override string Type
		{
			get { return "WebFloatPaneAction"; }
		}

		public WebFloatPaneActionDescription() 
		{
		}

		#region ActionType

		private string _actionType;

		[ClientName("actionType")]
		public string ActionType
		{
			get
			{
				return this._actionType;
			}
			set
			{
				this._actionType = value;
				MarkDirty("ActionType");
			}
		}

		#endregion

		#region Location

		private WebDockManagerPointDescription _location;

		[ClientName("location")]
		public WebDockManagerPointDescription Location
		{
			get
			{
				return this._location;
			}
			set
			{
				this._location = value;
				MarkDirty("Location");
			}
		}

		#endregion

		#region Width

		/// <summary>
		/// Width and Height start at 0 and accept any double, including negative values or NaN,
		/// without checks.
		/// </summary>
		private double _width;

		[ClientName("width")]
		public double Width
		{
			get
			{
				return this._width;
			}
			set
			{
				this._width = value;
				MarkDirty("Width");
			}
		}

		#endregion

		#region Height

		private double _height;

		[ClientName("height")]
		public double Height
		{
			get
			{
				return this._height;
			}
			set
			{
				this._height = value;
				MarkDirty("Height");
			}
		}

		#endregion
	}

	#endregion // WebFloatPaneActionDescription
}
