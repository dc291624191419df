/*
 * Describes the chip component to a TypeDescriptionContext and supplies the WebChipDescription
 * that holds its settable values. Register ensures the static metadata dictionary exists and
 * registers the boolean value-changed event-argument type once per context. It then registers a
 * factory and the dictionary under "WebChip". WebChipDescriptionModule is the entry point and only
 * forwards to Register. Each setter stores its value and calls MarkDirty with the property name.
 */
using System.Runtime.CompilerServices;
using System.Collections.Generic;
namespace Infragistics.Controls.Description
{
	using global::System;
	using global::Infragistics;
	
	public class WebChipDescriptionMetadata
	{
		static Dictionary<string, string> _metadata;
		static void EnsureMetadata (TypeDescriptionContext context)
		{
		    if (_metadata == null)
		    {
		        _metadata = new Dictionary<string, string>();
		        FillMetadata(_metadata);
		    }

		    // A context that has already seen this dictionary skips the event-argument
		    // registration, but Register still registers the constructor and metadata.
		    if (context.HasMetadata(_metadata))
		    {
		        return;
		    }

		    context.MarkSeen(_metadata);
			WebComponentBoolValueChangedEventArgsDescriptionMetadata.Register(context);
		}
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			metadata["__qualifiedNameTS"] = "String:Chip";
			metadata["__tagNameWC"] = "String:igc-chip";
				metadata["Disabled"] = "Boolean";
				metadata["Removable"] = "Boolean";
				metadata["Selectable"] = "Boolean";
				metadata["Selected"] = "Boolean";
				metadata["Variant"] = "ExportedType:string:ChipVariant";
				metadata["Variant@names"] = "Primary;Info;Success;Warning;Danger";
				metadata["Size"] = "ExportedType:string:SizableComponentSize";
				metadata["Size@names"] = "Large;Small;Medium";
				metadata["RemoveRef"] = "EventRef::remove";
				metadata["SelectRef"] = "EventRef::select";
		}
		public static void Register (TypeDescriptionContext context)
		{
			WebChipDescriptionMetadata.EnsureMetadata(context);
			context.RegisterDescriptionConstructor("WebChip", () => new WebChipDescription());
			context.Register("WebChip", _metadata);
		}
	}
}

namespace Infragistics.Controls.Description
{
	using global::System;
	using global::Infragistics;

	[DontObfuscateAttribute]
	public
	
	class WebChipDescriptionModule {
		
		public static void Register (TypeDescriptionContext context)
		{
			WebChipDescriptionMetadata.Register(context);
		}
	}
}

namespace Infragistics.Controls.Description
{
	using global::System;
	using global::Infragistics;
	
	[DontHideAttribute]
	[DontObfuscateAttribute]
	public
	
	class WebChipDescription : Description {
		#region Private Members
			private bool _disabled;
			private bool _removable;
			private bool _selectable;
			private bool _selected;
			/// <summary>
			/// Holds one of the listed variant names as plain text; the setter does not check it
			/// against the metadata list.
			/// </summary>
			private string _variant;
			private string _size;
			private string _remove;
			private string _select;
		#endregion

		#region Public Properties
			/// <summary>
			/// Matches the "WebChip" key that Register uses for the constructor and metadata.
			/// </summary>
			public virtual string Type
			{
			    get { return "WebChip"; }
			}
		[ClientNameAttribute("disabled")]
				public bool Disabled
				{
				    get
				    {
				        return _disabled;
				    }
				    set
				    {
				        _disabled = value;
				        MarkDirty("Disabled");
				    }
				}
			[ClientNameAttribute("removable")]
				public bool Removable
				{
				    get
				    {
				        return _removable;
				    }
				    set
				    {
				        _removable = value;
				        MarkDirty("Removable");
				    }
				}
			[ClientNameAttribute("selectable")]
				public bool Selectable
				{
				    get
				    {
				        return _selectable;
				    }
				    set
				    {
				        _selectable = value;
				        MarkDirty("Selectable");
				    }
				}
			[ClientNameAttribute("selected")]
				public bool Selected
				{
				    get
				    {
				        return _selected;
				    }
				    set
				    {
				        _selected = value;
				        MarkDirty("Selected");
				    }
				}
			[ClientNameAttribute("variant")]
				public string Variant
				{
				    get
				    {
				        return _variant;
				    }
				    set
				    {
				        _variant = value;
				        MarkDirty("Variant");
				    }
				}
			[ClientNameAttribute("size")]
				public string Size
				{
				    get
				    {
				        return _size;
				    }
				    set
				    {
				        _size = value;
				        MarkDirty("Size");
				    }
				}
				/// <summary>
				/// Like the other event references, this is marked NativeProperty; the value is
				/// stored in _remove and marked dirty as "RemoveRef".
				/// </summary>
				[NativeProperty]
	    		[ClientNameAttribute("removeRef")]
				public string RemoveRef
				{
				    get
				    {
				        return _remove;
				    }
				    set
				    {
				        _remove = value;
				        MarkDirty("RemoveRef");
				    }
				}
				[NativeProperty]
	    		[ClientNameAttribute("selectRef")]
				public string SelectRef
				{
				    get
				    {
				        return _select;
				    }
				    set
				    {
				        _select = value;
				        MarkDirty("SelectRef");
				    }
				}
		#endregion
	}
}
