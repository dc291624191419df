/*
 * Registers the shared checkbox base with a TypeDescriptionContext and supplies a description
 * object whose settable properties mirror the metadata keys. Register builds the static dictionary
 * once, marks it seen in the context, pulls in the two event-argument descriptions, then registers
 * a factory and the dictionary under "WebCheckboxBase". The two module classes set the call order,
 * because the checkbox module registers the base before the checkbox itself. Each property setter
 * stores its value and calls MarkDirty with the property's own name.
 */
using System.Runtime.CompilerServices;
using System.Collections.Generic;

namespace Infragistics.Controls.Description
{
	using global::System;
	using global::Infragistics;

    public class WebCheckboxBaseDescriptionMetadata
    {
        /// <summary>
        /// Built on first use and shared by every context; this same instance is what HasMetadata
        /// and MarkSeen receive.
        /// </summary>
        static Dictionary<string, string> _metadata;

        static void EnsureMetadata(TypeDescriptionContext context)
        {
            if (_metadata == null)
            {
                _metadata = new Dictionary<string, string>();
                FillMetadata(_metadata);
            }

            // Once a context has seen this dictionary, the event-argument registrations below are
            // skipped, so they happen once per context.
            if (context.HasMetadata(_metadata))
            {
                return;
            }

            context.MarkSeen(_metadata);
			WebComponentBoolValueChangedEventArgsDescriptionMetadata.Register(context);
			VoidEventArgsDescriptionMetadata.Register(context);
        }
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            metadata["__qualifiedNameTS"] = "String:CheckboxBase";
            metadata["__tagNameWC"] = "String:igc-checkbox-base";
            metadata["Name"] = "String";
            metadata["Value"] = "String";
            metadata["Disabled"] = "Boolean";
            metadata["Checked"] = "Boolean";
            metadata["Required"] = "Boolean";
            metadata["Invalid"] = "Boolean";
            metadata["LabelPosition"] = "ExportedType:string:CheckboxBaseLabelPosition";
            metadata["LabelPosition@names"] = "Before;After";
            metadata["AriaLabelledby"] = "String";
            metadata["ChangeRef"] = "EventRef::change";
            metadata["FocusRef"] = "EventRef::focus";
            metadata["BlurRef"] = "EventRef::blur";
        }
        public static void Register(TypeDescriptionContext context)
        {
            WebCheckboxBaseDescriptionMetadata.EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebCheckboxBase", () => new WebCheckboxBaseDescription());
            context.Register("WebCheckboxBase", _metadata);
        }
    }
}

namespace Infragistics.Controls.Description
{
	using global::System;
	using global::Infragistics;

	[DontObfuscate]
    public class WebCheckboxBaseDescriptionModule
    {
        public static void Register(TypeDescriptionContext context)
        {
            WebCheckboxBaseDescriptionMetadata.Register(context);
        }
    }

	[DontObfuscate]
    public class WebCheckboxDescriptionModule
    {
        /// <summary>
        /// The base goes first so its metadata and event-argument types are in the context before
        /// WebCheckbox is registered.
        /// </summary>
        public static void Register(TypeDescriptionContext context)
        {
			WebCheckboxBaseDescriptionModule.Register(context);
            WebCheckboxDescriptionMetadata.Register(context);
        }
    }
}

namespace Infragistics.Controls.Description
{
	using global::System;
	using global::Infragistics;
	
	[DontHide]
	[DontObfuscate]
	public class WebCheckboxBaseDescription : Description
	{
		#region Private Members
			private string _name;
			private string _value;
			private bool _disabled;
			private bool _checked;
			private bool _required;
			private bool _invalid;
			private string _labelPosition;
			private string _ariaLabelledby;
			private string _change;
			private string _focus;
			private string _blur;
		#endregion

		#region Public Properties
		/// <summary>
		/// Derived descriptions override this to return their own key; here it equals the key that
		/// Register uses.
		/// </summary>
		public virtual string Type
		{
		    get { return "WebCheckboxBase"; }
		}
		[ClientName("name")]
		public string Name
		{
		    get
		    {
		        return _name;
		    }
		    set
		    {
		        _name = value;
		        MarkDirty("Name");
		    }
		}
		[ClientName("value")]
		public string Value
		{
		    get
		    {
		        return _value;
		    }
		    set
		    {
		        _value = value;
		        MarkDirty("Value");
		    }
		}
		[ClientName("disabled")]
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
		[ClientName("checked")]
		public bool Checked
		{
		    get
		    {
		        return _checked;
		    }
		    set
		    {
		        _checked = value;
		        MarkDirty("Checked");
		    }
		}
		[ClientName("required")]
		public bool Required
		{
		    get
		    {
		        return _required;
		    }
		    set
		    {
		        _required = value;
		        MarkDirty("Required");
		    }
		}
		[ClientName("invalid")]
		public bool Invalid
		{
		    get
		    {
		        return _invalid;
		    }
		    set
		    {
		        _invalid = value;
		        MarkDirty("Invalid");
		    }
		}
		/// <summary>
		/// Expected to hold one of the names listed in the metadata, such as "Before", but the
		/// setter accepts any string.
		/// </summary>
		[ClientName("labelPosition")]
		public string LabelPosition
		{
		    get
		    {
		        return _labelPosition;
		    }
		    set
		    {
		        _labelPosition = value;
		        MarkDirty("LabelPosition");
		    }
		}
		[ClientName("ariaLabelledby")]
		public string AriaLabelledby
		{
		    get
		    {
		        return _ariaLabelledby;
		    }
		    set
		    {
		        _ariaLabelledby = value;
		        MarkDirty("AriaLabelledby");
		    }
		}
		/// <summary>
		/// The backing field is _change, while the dirty flag uses "ChangeRef"; the metadata maps
		/// this key to an event reference for change.
		/// </summary>
		[NativeProperty]
		[ClientName("changeRef")]
		public string ChangeRef
		{
		    get
		    {
		        return _change;
		    }
		    set
		    {
		        _change = value;
		        MarkDirty("ChangeRef");
		    }
		}
		[NativeProperty]
		[ClientName("focusRef")]
		public string FocusRef
		{
		    get
		    {
		        return _focus;
		    }
		    set
		    {
		        _focus = value;
		        MarkDirty("FocusRef");
		    }
		}
		[NativeProperty]
		[ClientName("blurRef")]
		public string BlurRef
		{
		    get
		    {
		        return _blur;
		    }
		    set
		    {
		        _blur = value;
		        MarkDirty("BlurRef");
		    }
		}
		#endregion
	}
}
