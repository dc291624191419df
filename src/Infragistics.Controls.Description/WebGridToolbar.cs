/*
 * Describes the grid toolbar, its export event arguments and the grid template context as
 * description objects, each paired with a metadata class that tells a TypeDescriptionContext how
 * to build and read it. Each property setter stores its value and then calls MarkDirty with the
 * property's C# name, which is the same key its metadata class uses. Each metadata class fills one
 * static dictionary, once, that maps property names and double-underscore entries to type strings.
 * Its Register method then registers any dependent types, a factory lambda and the dictionary with
 * the context. WebGridToolbarDescriptionModule starts this chain from the toolbar.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Runtime.CompilerServices;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Collections;
using System.ComponentModel;
using System.Windows.Media.Animation;
using Infragistics.Shared;
using Infragistics.Controls.Description;

namespace Infragistics.Controls.Description
{
	[DontHide()]
	[DontObfuscate()]
	public class WebGridToolbarDescription : WebDisplayDensityBaseElementDescription
	{
		private bool _showProgress;
		private WebGridTypeDescription _grid;
		/// <summary>
		/// This string is the key that WebGridToolbarDescriptionMetadata.Register passes to
		/// RegisterDescriptionConstructor and Register, so the two must change together.
		/// </summary>
		public override string Type
		{
			get
			{
				return "WebGridToolbar";
			}
		}
	
	
		[ClientName("showProgress")]
		public bool ShowProgress 
		{
			get
			{
				return this._showProgress;
			}
			set
			{
				// Every setter here stores first and then marks dirty, so the new value is already
				// readable when MarkDirty runs.
				this._showProgress = value;
				// MarkDirty gets the C# name "ShowProgress", matching the metadata key, not the
				// client name "showProgress" from the attribute.
				this.MarkDirty("ShowProgress");
			}
		}
	    [ClientName("grid")]
		public WebGridTypeDescription Grid 
		{
			get
			{
				return this._grid;
			}
			set
			{
				this._grid = value;
				this.MarkDirty("Grid");
			}
		}
	
	
	}
	
	
	public class WebGridToolbarDescriptionMetadata 
	{
		/// <summary>
		/// Static and shared by every context; it stays null until the first EnsureMetadata call
		/// builds it.
		/// </summary>
		private static Dictionary<string, string> _metadata;
	
		/// <summary>
		/// Builds the dictionary at most once per process, but it checks each context separately,
		/// so a second context still gets its dependencies registered.
		/// </summary>
		private static void EnsureMetadata(TypeDescriptionContext context)
		{
			if (_metadata == null)
			{
				_metadata = new Dictionary<string, string>();
				FillMetadata(_metadata);
			}
			// A context that has already seen this dictionary returns here, which skips only the
			// dependency registration below.
			if (context.HasMetadata(_metadata)) return;
			// The mark is set before WebGridTypeDescriptionMetadata.Register runs, so it is
			// already in place while the dependent type registers.
			context.MarkSeen(_metadata);
			WebGridTypeDescriptionMetadata.Register(context);
		}
	
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			// The base entries are written first, so any key the base also sets, such as
			// __qualifiedNameTS, ends up with the value assigned below.
			WebDisplayDensityBaseElementDescriptionMetadata.FillMetadata(metadata);
			metadata["__qualifiedNameTS"] = "String:GridToolbar";
			metadata["__tagNameWC"] = "String:igc-grid-toolbar";
			metadata["__packageNameWC"] = "String:grids";
			metadata["__manageCollectionInMarkup"] = "Boolean";
			metadata["__manageItemInMarkup"] = "Boolean";
			metadata["__mustUseNGParentAnchor"] = "Boolean";
			metadata["ShowProgress"] = "Boolean";
			// The "ExportedType:WebGridType" value names the registration key of the type that
			// EnsureMetadata registers for this property.
			metadata["Grid"] = "ExportedType:WebGridType";
	
	
	}
	
		/// <summary>
		/// The constructor and the metadata are registered on every call, even when EnsureMetadata
		/// returned early for a context that has already seen them.
		/// </summary>
		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebGridToolbar", () => new WebGridToolbarDescription());
			context.Register("WebGridToolbar", _metadata);
	
	
	}
	
	}
	
	[DontHide()]
	[DontObfuscate()]
	public class WebGridToolbarExportEventArgsDescription : Description
	{
	    private WebGridToolbarExportEventArgsDetailDescription _detail;
		public virtual string Type
		{
			get
			{
				return "WebGridToolbarExportEventArgs";
			}
		}
	
		[ClientName("detail")]
		public WebGridToolbarExportEventArgsDetailDescription Detail 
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
		[DontObfuscate()]
		private static bool __marshalByValue = true;
	
		[DontObfuscate()]
		private static string __marshalByValueAlias = "GridToolbarExportEventArgs";
	}
	
	
	public class WebGridToolbarExportEventArgsDescriptionMetadata 
	{
		private static Dictionary<string, string> _metadata;
	
		private static void EnsureMetadata(TypeDescriptionContext context)
		{
			if (_metadata == null)
			{
				_metadata = new Dictionary<string, string>();
				FillMetadata(_metadata);
			}
			if (context.HasMetadata(_metadata)) return;
			context.MarkSeen(_metadata);
			// Registering the detail's metadata also pulls in the grid, exporter and options types
			// through its own EnsureMetadata.
			WebGridToolbarExportEventArgsDetailDescriptionMetadata.Register(context);
		}
	
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			metadata["__qualifiedNameTS"] = "String:GridToolbarExportEventArgs";
			metadata["__isPlainObject"] = "Boolean";
			metadata["Detail"] = "ExportedType:WebGridToolbarExportEventArgsDetail";
	
		}
	
		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebGridToolbarExportEventArgs", () => new WebGridToolbarExportEventArgsDescription());
			context.Register("WebGridToolbarExportEventArgs", _metadata);
	
		}
	
	}
	
	[DontHide()]
	[DontObfuscate()]
	public class WebGridToolbarExportEventArgsDetailDescription : WebBaseEventArgsDetailDescription
	{
	    private WebGridTypeDescription _grid;
	    private WebBaseExporterDescription _exporter;
	    private WebExporterOptionsBaseDescription _options;
	    private bool _cancel;
		public override string Type
		{
			get
			{
				return "WebGridToolbarExportEventArgsDetail";
			}
		}
	
		[ClientName("grid")]
		public WebGridTypeDescription Grid 
		{
			get
			{
				return this._grid;
			}
			set
			{
				this._grid = value;
				this.MarkDirty("Grid");
			}
		}
		[ClientName("exporter")]
		public WebBaseExporterDescription Exporter 
		{
			get
			{
				return this._exporter;
			}
			set
			{
				this._exporter = value;
				this.MarkDirty("Exporter");
			}
		}
		[ClientName("options")]
		public WebExporterOptionsBaseDescription Options 
		{
			get
			{
				return this._options;
			}
			set
			{
				this._options = value;
				this.MarkDirty("Options");
			}
		}
		[ClientName("cancel")]
		public bool Cancel 
		{
			get
			{
				return this._cancel;
			}
			set
			{
				this._cancel = value;
				this.MarkDirty("Cancel");
			}
		}
		[DontObfuscate()]
		private static bool __marshalByValue = true;
	
		[DontObfuscate()]
		private static string __marshalByValueAlias = "GridToolbarExportEventArgsDetail";
	}
	
	
	public class WebGridToolbarExportEventArgsDetailDescriptionMetadata 
	{
		private static Dictionary<string, string> _metadata;
	
		private static void EnsureMetadata(TypeDescriptionContext context)
		{
			if (_metadata == null)
			{
				_metadata = new Dictionary<string, string>();
				FillMetadata(_metadata);
			}
			if (context.HasMetadata(_metadata)) return;
			context.MarkSeen(_metadata);
			// There are three dependencies, one for each object-valued property below, and each is
			// registered through its own metadata class.
			WebGridTypeDescriptionMetadata.Register(context);
			WebBaseExporterDescriptionMetadata.Register(context);
			WebExporterOptionsBaseDescriptionMetadata.Register(context);
		}
	
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			// The base event-args detail entries come first, and the lines below add to them or
			// overwrite them.
			WebBaseEventArgsDetailDescriptionMetadata.FillMetadata(metadata);
			metadata["__qualifiedNameTS"] = "String:GridToolbarExportEventArgsDetail";
			metadata["__packageNameWC"] = "String:grids";
			metadata["__isPlainObject"] = "Boolean";
			metadata["Grid"] = "ExportedType:WebGridType";
			metadata["Exporter"] = "ExportedType:WebBaseExporter";
			metadata["Options"] = "ExportedType:WebExporterOptionsBase";
			metadata["Cancel"] = "Boolean";
	
	
	}
	
		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebGridToolbarExportEventArgsDetail", () => new WebGridToolbarExportEventArgsDetailDescription());
			context.Register("WebGridToolbarExportEventArgsDetail", _metadata);
	
	
	}
	
	}
	/// <summary>
	/// Registering the toolbar metadata also registers WebGridType, through
	/// WebGridToolbarDescriptionMetadata.EnsureMetadata.
	/// </summary>
	[DontObfuscate()]
	public class WebGridToolbarDescriptionModule
	{
	
		public static void Register(TypeDescriptionContext context)
		{
			// This is the only call here, so the export event-args and template-context types are
			// not registered by this method.
			WebGridToolbarDescriptionMetadata.Register(context);
	
		}
	
	}
	[DontHide()]
	[DontObfuscate()]
	public class WebGridTemplateContextDescription : Description
	{
	    private WebGridTypeDescription _implicit;
		public virtual string Type
		{
			get
			{
				return "WebGridTemplateContext";
			}
		}
	
		[ClientName("implicit")]
		public WebGridTypeDescription Implicit 
		{
			get
			{
				return this._implicit;
			}
			set
			{
				this._implicit = value;
				this.MarkDirty("Implicit");
			}
		}
		[DontObfuscate()]
		private static bool __marshalByValue = true;
	
		[DontObfuscate()]
		private static string __marshalByValueAlias = "GridTemplateContext";
	}
	
	
	public class WebGridTemplateContextDescriptionMetadata 
	{
		private static Dictionary<string, string> _metadata;
	
		private static void EnsureMetadata(TypeDescriptionContext context)
		{
			if (_metadata == null)
			{
				_metadata = new Dictionary<string, string>();
				FillMetadata(_metadata);
			}
			if (context.HasMetadata(_metadata)) return;
			context.MarkSeen(_metadata);
			WebGridTypeDescriptionMetadata.Register(context);
		}
	
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			// No base FillMetadata is called, so this dictionary holds only these four entries.
			metadata["__qualifiedNameTS"] = "String:GridTemplateContext";
			metadata["__packageNameWC"] = "String:grids";
			metadata["__isPlainObject"] = "Boolean";
			metadata["Implicit"] = "ExportedType:WebGridType";
	
		}
	
		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebGridTemplateContext", () => new WebGridTemplateContextDescription());
			context.Register("WebGridTemplateContext", _metadata);
	
		}
	
	}
	
}
