using System;
using System.Runtime.CompilerServices;
using Infragistics.Library;

namespace Infragistics.Controls.Description;

#region Infragistics Documentation
/// <name>Infragistics.Controls.Description.WebContentPaneDescription</name>
#endregion
[DontHide]
[DontObfuscate]
public class WebContentPaneDescription
	: WebDockManagerPaneDescription
{
	#region Members

	/// <summary>
	/// All state lives in these fields. Unset strings read null, doubles read 0 and bools read
	/// false, so every Allow flag starts off until set.
	/// </summary>
	private string _id;

	private string _paneType;

	private string _contentId;

	private string _header;

	private string _headerId;

	private string _tabHeaderId;

	private string _unpinnedHeaderId;

	private string _floatingHeaderId;

	private double _size;

	private bool _allowClose;

	private bool _allowMaximize;

	private bool _allowPinning;

	private bool _allowDocking;

	private bool _allowFloating;

	private double _unpinnedSize;

	private bool _isPinned;

	private string _unpinnedLocation;

	private bool _hidden;

	private bool _disabled;

	private bool _documentOnly;


	#endregion // Members


	[DontObfuscate]
	private static bool __marshalByValue = true;

	/// <summary>
	/// The alias equals __qualifiedNameTS without "String:", ContentPane. Keep the two in step.
	/// </summary>
	[DontObfuscate]
	private static string __marshalByValueAlias = "ContentPane";

	/// <summary>
	/// Overrides the pane base name. It must equal WebContentPane, the name
	/// WebContentPaneDescriptionMetadata registers the constructor and metadata under.
	/// </summary>
	public override string Type
	{ 
		get
		{
			return "WebContentPane";
		}
	}

	public WebContentPaneDescription() : base()
	{
	}

	/// <summary>
	/// Identifier of the content pane.
	/// </summary>
	[ClientName("id")]
	public string Id
	{
		get
		{
			return this._id;
		}
		set
		{
			this._id = value;
			// Each setter passes its own property name to MarkDirty. Those names are the keys in
			// WebContentPaneDescriptionMetadata.FillMetadata, so renaming a property means
			// changing both.
			this.MarkDirty("Id");
		}
	}

	/// <summary>
	/// Describes the pane type.
	/// </summary>
	[ClientName("paneType")]
	public string PaneType
	{
		get
		{
			return this._paneType;
		}
		set
		{
			// The metadata lists SplitPane, ContentPane, TabGroupPane and DocumentHost as the
			// names for this string. Unset, it is null.
			this._paneType = value;
			this.MarkDirty("PaneType");
		}
	}

	/// <summary>
	/// The content id of the content pane.
	/// </summary>
	[ClientName("contentId")]
	public string ContentId
	{
		get
		{
			return this._contentId;
		}
		set
		{
			this._contentId = value;
			this.MarkDirty("ContentId");
		}
	}

	/// <summary>
	/// The caption of the content pane.
	/// </summary>
	[ClientName("header")]
	public string Header
	{
		get
		{
			return this._header;
		}
		set
		{
			this._header = value;
			this.MarkDirty("Header");
		}
	}

	/// <summary>
	/// Identifier of a content pane header.
	/// </summary>
	[ClientName("headerId")]
	public string HeaderId
	{
		get
		{
			return this._headerId;
		}
		set
		{
			this._headerId = value;
			this.MarkDirty("HeaderId");
		}
	}

	/// <summary>
	/// Identifier of a tabbed content pane header.
	/// </summary>
	[ClientName("tabHeaderId")]
	public string TabHeaderId
	{
		get
		{
			return this._tabHeaderId;
		}
		set
		{
			this._tabHeaderId = value;
			this.MarkDirty("TabHeaderId");
		}
	}

	/// <summary>
	/// Identifier of a content pane header when pane is rendered as unpinned.
	/// </summary>
	[ClientName("unpinnedHeaderId")]
	public string UnpinnedHeaderId
	{
		get
		{
			return this._unpinnedHeaderId;
		}
		set
		{
			this._unpinnedHeaderId = value;
			this.MarkDirty("UnpinnedHeaderId");
		}
	}

	/// <summary>
	/// Identifier of a content pane header when pane is rendered as floating.
	/// </summary>
	[ClientName("floatingHeaderId")]
	public string FloatingHeaderId
	{
		get
		{
			return this._floatingHeaderId;
		}
		set
		{
			this._floatingHeaderId = value;
			this.MarkDirty("FloatingHeaderId");
		}
	}

	/// <summary>
	/// Defines the last size (in pixels) of the content pane. The property could be used to make full screen effect by setting this property same as the total size of the IgDockManager.
	/// </summary>
	[ClientName("size")]
	public double Size
	{
		get
		{
			return this._size;
		}
		set
		{
			// Any double is stored as given. Never set, Size reads 0.
			this._size = value;
			this.MarkDirty("Size");
		}
	}

	/// <summary>
	/// Gets/Sets boolean value that determines whether content pane is allowed to be closed.
	/// </summary>
	[ClientName("allowClose")]
	public bool AllowClose
	{
		get
		{
			return this._allowClose;
		}
		set
		{
			this._allowClose = value;
			this.MarkDirty("AllowClose");
		}
	}

	/// <summary>
	/// Gets/Sets boolean value that determines whether content pane is allowed to be maximized over the dock manager element.
	/// </summary>
	[ClientName("allowMaximize")]
	public bool AllowMaximize
	{
		get
		{
			return this._allowMaximize;
		}
		set
		{
			this._allowMaximize = value;
			this.MarkDirty("AllowMaximize");
		}
	}

	/// <summary>
	/// Gets/Sets boolean value that determines whether content pane is allowed to be pinned from the unpinned state. Unpinned state is "collapse" state of a content pane.
	/// </summary>
	[ClientName("allowPinning")]
	public bool AllowPinning
	{
		get
		{
			return this._allowPinning;
		}
		set
		{
			this._allowPinning = value;
			this.MarkDirty("AllowPinning");
		}
	}

	/// <summary>
	/// Gets/Sets boolean value that determines whether content pane is allowed to be docked to another dock manager pane. document cannot be docked.
	/// </summary>
	[ClientName("allowDocking")]
	public bool AllowDocking
	{
		get
		{
			return this._allowDocking;
		}
		set
		{
			this._allowDocking = value;
			this.MarkDirty("AllowDocking");
		}
	}

	/// <summary>
	/// Gets/Sets boolean value that determines whether content pane is allowed to float.
	/// </summary>
	[ClientName("allowFloating")]
	public bool AllowFloating
	{
		get
		{
			return this._allowFloating;
		}
		set
		{
			this._allowFloating = value;
			this.MarkDirty("AllowFloating");
		}
	}

	/// <summary>
	/// Defines the last unpinned size (in pixels) of the content pane. The property could be used to make full screen effect by setting this property same as the total size of the IgDockManager.
	/// </summary>
	[ClientName("unpinnedSize")]
	public double UnpinnedSize
	{
		get
		{
			return this._unpinnedSize;
		}
		set
		{
			// Kept separately from Size. Never set, it reads 0.
			this._unpinnedSize = value;
			this.MarkDirty("UnpinnedSize");
		}
	}

	/// <summary>
	/// Determines whether content pane is in pinned or unpinned state (collapsed or expanded).
	/// </summary>
	[ClientName("isPinned")]
	public bool IsPinned
	{
		get
		{
			return this._isPinned;
		}
		set
		{
			// Unset, this reads false, which the summary describes as the unpinned state.
			this._isPinned = value;
			this.MarkDirty("IsPinned");
		}
	}

	/// <summary>
	/// The metadata lists Top, Bottom, Left and Right as the names for this string. Unset, it is
	/// null.
	/// </summary>
	[ClientName("unpinnedLocation")]
	public string UnpinnedLocation
	{
		get
		{
			return this._unpinnedLocation;
		}
		set
		{
			this._unpinnedLocation = value;
			this.MarkDirty("UnpinnedLocation");
		}
	}

	/// <summary>
	/// Determines whether pane is hidden.
	/// </summary>
	[ClientName("hidden")]
	public bool Hidden
	{
		get
		{
			return this._hidden;
		}
		set
		{
			// Hidden and Disabled are independent flags. Setting one leaves the other unchanged.
			this._hidden = value;
			this.MarkDirty("Hidden");
		}
	}

	/// <summary>
	/// Determines whether pane is disabled.
	/// </summary>
	[ClientName("disabled")]
	public bool Disabled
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

	/// <summary>
	/// Determines whether pane is docked to document host or not.
	/// </summary>
	[ClientName("documentOnly")]
	public bool DocumentOnly
	{
		get
		{
			return this._documentOnly;
		}
		set
		{
			this._documentOnly = value;
			this.MarkDirty("DocumentOnly");
		}
	}



	#region Private Members

	#endregion // Private Members
}
