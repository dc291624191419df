using Infragistics.Controls.Charts;
#region Used namespaces

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml.Schema;
using System.Windows.Xps.Packaging; using System.Windows.Xps;
namespace Infragistics.Controls.Description 
{
	using Infragistics.Controls.Grids;
	using Infragistics.Controls.Grids.Primitives;
	using System.Windows;

#endregion
 
/// <summary>
/// Info about a ColumnSelection event.
/// </summary>
[DontHide()]
[DontObfuscate()]
public class WebColumnSelectionEventArgsDescription : Description
{	
	private WebColumnSelectionEventArgsDetailDescription _detail;

	#region Type Information

	[DontObfuscate()]
	private static bool __marshalByValue = true;
	[DontObfuscate()]
	private static string __marshalByValueAlias = "ColumnSelectionEventArgs";

	/// <summary>
	/// Gets the string representation of the control's description type.
	/// </summary>
	public virtual string Type
	{
		get
		{
			return "WebColumnSelectionEventArgs";
		}
	}
	#endregion




	public WebColumnSelectionEventArgsDescription()
	{
	}

	/// <summary>
	/// Gets/sets the detail object
	/// </summary>
	[ClientName("detail")]
	public WebColumnSelectionEventArgsDetailDescription Detail
	{
		get
		{
			return this._detail;
		}
		set
		{
			this._detail = value;
			this.MarkDirty("Detail");
		}
	}
} 

public class WebColumnSelectionEventArgsDescriptionMetadata
{	
	private static Dictionary<string, string> _metadata;	

	private static void EnsureMetadata(TypeDescriptionContext context)
	{
		if (_metadata == null)
		{
			_metadata = new Dictionary<string, string>();
			WebColumnSelectionEventArgsDescriptionMetadata.FillMetadata(_metadata);
		}
		if (context.HasMetadata(_metadata))
		{
			return;
		}
		context.MarkSeen(_metadata);
		WebColumnSelectionEventArgsDetailDescriptionMetadata.Register(context);
		
	}

	internal static void FillMetadata(Dictionary<string, string> metadata)
	{
		metadata["__qualifiedNameTS"] = "String:ColumnSelectionEventArgs";
		metadata["__isPlainObject"] = "Boolean";
		metadata["Detail"] = "ExportedType:WebColumnSelectionEventArgsDetail";
	}

	public static void Register(TypeDescriptionContext context)
	{
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebColumnSelectionEventArgs", () =>
		{
			return new WebColumnSelectionEventArgsDescription();
		});
		context.Register("WebColumnSelectionEventArgs", _metadata);
	}
} 

/// <summary>
/// Detail info about a Column Selection event.
/// </summary>
[DontHide()]
[DontObfuscate()]
public class WebColumnSelectionEventArgsDetailDescription : WebBaseEventArgsDetailDescription
{	
	private string[] _oldSelection;
	private string[] _newSelection;
	private string[] _added;
	private string[] _removed;

	#region Type Information

	[DontObfuscate()]
	private static bool __marshalByValue = true;
	[DontObfuscate()]
	private static string __marshalByValueAlias = "ColumnSelectionEventArgsDetail";

	/// <summary>
	/// Gets the string representation of the control's description type.
	/// </summary>
	public override string Type
	{
		get
		{
			return "WebColumnSelectionEventArgsDetail";
		}
	}
	#endregion




	public WebColumnSelectionEventArgsDetailDescription()
	{
	}

	[ClientName("oldSelection")]
	public string[] OldSelection
	{
		get
		{
			return this._oldSelection;
		}
		set
		{
			this._oldSelection = value;
			this.MarkDirty("OldSelection");
		}
	}

	[ClientName("newSelection")]
	public string[] NewSelection
	{
		get
		{
			return this._newSelection;
		}
		set
		{
			this._newSelection = value;
			this.MarkDirty("NewSelection");
		}
	}

	[ClientName("added")]
	public string[] Added
	{
		get
		{
			return this._added;
		}
		set
		{
			this._added = value;
			this.MarkDirty("Added");
		}
	}

	[ClientName("removed")]
	public string[] Removed
	{
		get
		{
			return this._removed;
		}
		set
		{
			this._removed = value;
			this.MarkDirty("Removed");
		}
	}
} 

public class WebColumnSelectionEventArgsDetailDescriptionMetadata
{	
	private static Dictionary<string, string> _metadata;	

	private static void EnsureMetadata(TypeDescriptionContext context)
	{
		if (_metadata == null)
		{
			_metadata = new Dictionary<string, string>();
			WebColumnSelectionEventArgsDetailDescriptionMetadata.FillMetadata(_metadata);
		}
		if (context.HasMetadata(_metadata))
		{
			return;
		}
		context.MarkSeen(_metadata);
		
	}

	internal static void FillMetadata(Dictionary<string, string> metadata)
	{
		WebBaseEventArgsDetailDescriptionMetadata.FillMetadata(metadata);
		metadata["__qualifiedNameTS"] = "String:ColumnSelectionEventArgsDetail";
		metadata["__packageNameWC"] = "String:grids";
		metadata["__isPlainObject"] = "Boolean";
		metadata["OldSelection"] = "Array:string";
		metadata["NewSelection"] = "Array:string";
		metadata["Added"] = "Array:string";
		metadata["Removed"] = "Array:string";
	}

	public static void Register(TypeDescriptionContext context)
	{
		EnsureMetadata(context);
		context.RegisterDescriptionConstructor("WebColumnSelectionEventArgsDetail", () =>
		{
			return new WebColumnSelectionEventArgsDetailDescription();
		});
		context.Register("WebColumnSelectionEventArgsDetail", _metadata);
	}
} 
} 
