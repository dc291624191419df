/*
 * Describes a floating pane resize event by its source split pane and the location of its resizer,
 * and registers its metadata. When the context has not yet marked this dictionary, registering the
 * event registers the split pane type for SourcePane. The resize-move args extend this description
 * class. Through a direct FillMetadata call, they also copy these metadata entries.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{

	public class WebFloatingPaneResizeEventArgsDescriptionMetadata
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
			// Marking comes before this call, so the context is marked before the Register call
			// for the split pane runs.
			WebSplitPaneDescriptionMetadata.Register(context);
		}

		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			metadata["__qualifiedNameTS"] = "String:FloatingPaneResizeEventArgs";
			metadata["SourcePane"] = "ExportedType:WebSplitPane";
			metadata["ResizerLocation"] = "ExportedType:string:FloatingPaneResizeEventArgsResizerLocation";
			// Eight locations are listed: four edges and four corners. The setter below accepts
			// any string.
			metadata["ResizerLocation@names"] = "Top;Bottom;Left;Right;TopLeft;TopRight;BottomLeft;BottomRight";
		}

		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebFloatingPaneResizeEventArgs", () => { return new WebFloatingPaneResizeEventArgsDescription(); });
			context.Register("WebFloatingPaneResizeEventArgs", _metadata);
		}
	}

	#region WebFloatingPaneResizeEventArgsDescription

	[DontHide]
	[DontObfuscate]
	public class WebFloatingPaneResizeEventArgsDescription : Description
	{
		/// <summary>
		/// Virtual so that the resize-move description can return its own name.
		/// </summary>
		public virtual string Type
		{
			get { return "WebFloatingPaneResizeEventArgs"; }
		}

		public WebFloatingPaneResizeEventArgsDescription() 
		{
		}

		#region SourcePane

		private WebSplitPaneDescription _sourcePane;

		[ClientName("sourcePane")]
		public WebSplitPaneDescription SourcePane
		{
			get
			{
				return this._sourcePane;
			}
			set
			{
				this._sourcePane = value;
				// Replacing the pane calls MarkDirty. Changes inside the pane already held go
				// through that pane's own setters.
				MarkDirty("SourcePane");
			}
		}

		#endregion

		#region ResizerLocation

		private string _resizerLocation;

		[ClientName("resizerLocation")]
		public string ResizerLocation
		{
			get
			{
				return this._resizerLocation;
			}
			set
			{
				this._resizerLocation = value;
				MarkDirty("ResizerLocation");
			}
		}

		#endregion
	}

	#endregion // WebFloatingPaneResizeEventArgsDescription
}
