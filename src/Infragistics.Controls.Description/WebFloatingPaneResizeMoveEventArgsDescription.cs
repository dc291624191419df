/*
 * Describes a floating pane resize-move event. It records the pane's width, height and location
 * before and after the change. It extends the resize event description. Its metadata starts as a
 * copy of the resize event entries but lives in a separate static dictionary. EnsureMetadata can
 * register the resize event type, together with its split pane, and the point type before Register
 * adds this type's own constructor and metadata.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{

	public class WebFloatingPaneResizeMoveEventArgsDescriptionMetadata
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
			// The base resize type is registered first so that SourcePane's split pane type is
			// pulled in, followed by the point type.
			WebFloatingPaneResizeEventArgsDescriptionMetadata.Register(context);
			WebDockManagerPointDescriptionMetadata.Register(context);
		}

		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			// The base entries are copied into this dictionary, not shared with it. The base
			// writes four keys, the next line replaces its qualified name, and six more keys
			// follow. The dictionary therefore holds ten entries, SourcePane and ResizerLocation
			// among them.
			WebFloatingPaneResizeEventArgsDescriptionMetadata.FillMetadata(metadata);
			metadata["__qualifiedNameTS"] = "String:FloatingPaneResizeMoveEventArgs";
			metadata["OldWidth"] = "Number:double";
			metadata["NewWidth"] = "Number:double";
			metadata["OldHeight"] = "Number:double";
			metadata["NewHeight"] = "Number:double";
			metadata["OldLocation"] = "ExportedType:WebDockManagerPoint";
			metadata["NewLocation"] = "ExportedType:WebDockManagerPoint";
		}

		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			// These two calls run even when EnsureMetadata returned early.
			context.RegisterDescriptionConstructor("WebFloatingPaneResizeMoveEventArgs", () => { return new WebFloatingPaneResizeMoveEventArgsDescription(); });
			context.Register("WebFloatingPaneResizeMoveEventArgs", _metadata);
		}
	}

	#region WebFloatingPaneResizeMoveEventArgsDescription

	[DontHide]
	[DontObfuscate]
	public class WebFloatingPaneResizeMoveEventArgsDescription : WebFloatingPaneResizeEventArgsDescription
	{
		/// <summary>
		/// Overrides the base name, so a resize-move description reports
		/// WebFloatingPaneResizeMoveEventArgs rather than the name of the resize event.
		/// </summary>
		public override string Type
		{
			get { return "WebFloatingPaneResizeMoveEventArgs"; }
		}

		public WebFloatingPaneResizeMoveEventArgsDescription() 
		{
		}

		#region OldWidth

		/// <summary>
		/// The old and new sizes start at 0 and are independent fields. Nothing here derives one
		/// from the other or from the base properties.
		/// </summary>
		private double _oldWidth;

		[ClientName("oldWidth")]
		public double OldWidth
		{
			get
			{
				return this._oldWidth;
			}
			set
			{
				this._oldWidth = value;
				MarkDirty("OldWidth");
			}
		}

		#endregion

		#region NewWidth

		private double _newWidth;

		[ClientName("newWidth")]
		public double NewWidth
		{
			get
			{
				return this._newWidth;
			}
			set
			{
				this._newWidth = value;
				MarkDirty("NewWidth");
			}
		}

		#endregion

		#region OldHeight

		private double _oldHeight;

		[ClientName("oldHeight")]
		public double OldHeight
		{
			get
			{
				return this._oldHeight;
			}
			set
			{
				this._oldHeight = value;
				MarkDirty("OldHeight");
			}
		}

		#endregion

		#region NewHeight

		private double _newHeight;

		[ClientName("newHeight")]
		public double NewHeight
		{
			get
			{
				return this._newHeight;
			}
			set
			{
				this._newHeight = value;
				MarkDirty("NewHeight");
			}
		}

		#endregion

		#region OldLocation

		/// <summary>
		/// Both locations start as null. Assigning the same point instance to OldLocation and
		/// NewLocation makes the two properties share that one object.
		/// </summary>
		private WebDockManagerPointDescription _oldLocation;

		[ClientName("oldLocation")]
		public WebDockManagerPointDescription OldLocation
		{
			get
			{
				return this._oldLocation;
			}
			set
			{
				this._oldLocation = value;
				MarkDirty("OldLocation");
			}
		}

		#endregion

		#region NewLocation

		private WebDockManagerPointDescription _newLocation;

		[ClientName("newLocation")]
		public WebDockManagerPointDescription NewLocation
		{
			get
			{
				return this._newLocation;
			}
			set
			{
				this._newLocation = value;
				MarkDirty("NewLocation");
			}
		}

		#endregion
	}

	#endregion // WebFloatingPaneResizeMoveEventArgsDescription
}
