/*
 * Describes a radio input as settable properties and registers its metadata. The properties are
 * name and value strings, required, checked, disabled and invalid flags, a label position, an
 * aria-labelledby string, and three event references. Every setter stores the value and then marks
 * its C# property name dirty. The metadata carries a tag name instead of a package name. It also
 * registers two event-argument metadata types, one for a boolean value change and one void, before
 * the factory and dictionary are added under "WebRadio".
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{
    [DontHideAttribute]
    [DontObfuscateAttribute]
    public class WebRadioDescription  : Description
    {
        
        private string _name;
        private string _value;
        private bool _required;
        private bool _checked;
        private bool _disabled;
        private bool _invalid;
        /// <summary>
        /// This is a plain string. Its allowed names, Before and After, appear only in the
        /// metadata.
        /// </summary>
        private string _labelPosition;
        private string _ariaLabelledby;
        /// <summary>
        /// The three event fields are named _change, _focus and _blur, but they back the ChangeRef,
        /// FocusRef and BlurRef properties.
        /// </summary>
        private string _change;
        private string _focus;
        private string _blur;
        
        public virtual string Type
        {
            get { return "WebRadio"; }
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
        /// The dirty mark uses "ChangeRef", the property name, and not the field name _change or
        /// the client name "changeRef".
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
                // ChangeRef maps to the metadata value "EventRef::change". FocusRef and BlurRef
                // follow the same pattern for focus and blur.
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
    }


    public class WebRadioDescriptionMetadata  
    {
        
        static Dictionary<string, string> _metadata;
        
        static void EnsureMetadata(TypeDescriptionContext context)
		{
			if (_metadata == null)
			{
				_metadata = new Dictionary<string, string>();
				FillMetadata(_metadata);
			}

			if (context.HasMetadata(_metadata))
				return;

			context.MarkSeen(_metadata);

            // These two registrations run only when the context does not yet report this
            // dictionary as known.
            WebComponentBoolValueChangedEventArgsDescriptionMetadata.Register(context);
            VoidEventArgsDescriptionMetadata.Register(context);
        
		}
        
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            #region metadata
            metadata["__qualifiedNameTS"] = "String:Radio";
			// This entry gives the element tag. The event-argument descriptions in these files use
			// __packageNameWC instead.
			metadata["__tagNameWC"] = "String:igc-radio";
			metadata["Name"] = @"String";
			metadata["Value"] = @"String";
			metadata["Required"] = @"Boolean";
			metadata["Checked"] = @"Boolean";
			metadata["Disabled"] = @"Boolean";
			metadata["Invalid"] = @"Boolean";
			// The two label positions are split on the semicolon: Before and After.
			metadata["LabelPosition"] = @"ExportedType:string:RadioLabelPosition";
			metadata["LabelPosition@names"] = @"Before;After";
			metadata["AriaLabelledby"] = @"String";
			// The "EventRef::" values map each reference property to an event name: change, focus
			// and blur.
			metadata["ChangeRef"] = @"EventRef::change";
			metadata["FocusRef"] = @"EventRef::focus";
			metadata["BlurRef"] = @"EventRef::blur";
			#endregion
        }
        
        public static void Register(TypeDescriptionContext context)
        {
            // EnsureMetadata fills _metadata and registers the event-argument types before the
            // radio itself is registered.
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebRadio", () => new WebRadioDescription());
            context.Register("WebRadio", _metadata);
        }
    }
}
