/*
 * Defines property holders for a set of web components and grid event types, plus static metadata
 * classes that register each type with a TypeDescriptionContext. Each metadata class builds one
 * static dictionary the first time it is needed, mapping property names to type strings. Register
 * then stores a factory lambda and that dictionary under the type's name. EnsureMetadata marks the
 * dictionary as seen on the context before registering any types it depends on, and skips those
 * dependents when the context already reports the dictionary. Property setters store the value and
 * report the property name through MarkDirty; Module classes are thin entry points that call the
 * metadata Register methods.
 */
using System;
using System.Collections.Generic;
using Infragistics.Framework.Controls.Description;

namespace Infragistics.Controls.Description
{
    /// <summary>
    /// Holds the metadata and factory for "WebRadioGroup"; that name is the key for both the
    /// constructor and the dictionary passed to the context.
    /// </summary>
    public class WebRadioGroupDescriptionMetadata
    {
        /// <summary>
        /// Null until the first EnsureMetadata call, then filled once and reused by every context
        /// that registers this type.
        /// </summary>
        private static Dictionary<string, string> _metadata;

        /// <summary>
        /// Builds the shared dictionary on first use, then marks it on this context unless the
        /// context already reports it; this type registers no dependent types.
        /// </summary>
        private static void EnsureMetadata(TypeDescriptionContext context)
        {
            if (_metadata == null)
            {
                _metadata = new Dictionary<string, string>();
                FillMetadata(_metadata);
            }
            // When HasMetadata is true the method returns before MarkSeen, so a second Register on
            // the same context does not mark the dictionary twice.
            if (context.HasMetadata(_metadata))
            {
                return;
            }
            context.MarkSeen(_metadata);
        }

        /// <summary>
        /// Keys are either property names or double-underscore entries that describe the type as a
        /// whole; values are type strings. Assignment by indexer means a repeated key keeps the
        /// last value written.
        /// </summary>
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            // Type-level names: the qualified name and the custom element tag.
            metadata[ "__qualifiedNameTS"] = $"String:RadioGroup";
            metadata[ "__tagNameWC"] = $"String:igc-radio-group";

            // Alignment is typed as an exported string type; the "@names" entry below lists its
            // allowed names separated by semicolons, two of them here.
            metadata[ "Alignment"] = $"ExportedType:string:RadioGroupAlignment";
			metadata["Alignment@names"] = $"Vertical;Horizontal";
        }

        /// <summary>
        /// Every call registers the factory and the dictionary, even on a context that already has
        /// them; only the MarkSeen step inside EnsureMetadata is skipped on repeat calls.
        /// </summary>
        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            // Each invocation returns a new description, so instances created through the context
            // never share state.
            Func<Object> WebRadioGroupDescriptionConstructor = () =>
            {
                return new WebRadioGroupDescription();
            };
            // EnsureMetadata has already run, so _metadata is non-null when it is handed to
            // context.Register on the next line.
            context.RegisterDescriptionConstructor("WebRadioGroup", WebRadioGroupDescriptionConstructor);
            context.Register("WebRadioGroup", _metadata);
        }
    }

    /// <summary>
    /// Entry point that registers only the radio group metadata and no other module.
    /// </summary>
    [Framework.DontObfuscate]
    public class WebRadioGroupDescriptionModule
    {
        public static void Register(TypeDescriptionContext context)
        {
            WebRadioGroupDescriptionMetadata.Register(context);
        }
    }

    /// <summary>
    /// Forwards to WebRadioDescriptionMetadata.Register, which does all the work for the "WebRadio"
    /// type.
    /// </summary>
    [Framework.DontObfuscate]
    public class WebRadioDescriptionModule
    {
        public static void Register(TypeDescriptionContext context)
        {
            WebRadioDescriptionMetadata.Register(context);
        }
    }

    /// <summary>
    /// Range slider with two thumbs; it inherits the base slider's properties and adds lower and
    /// upper values, their aria labels and two event references.
    /// </summary>
    [Framework.DontHideAttribute]
    [Framework.DontObfuscate]
    public class WebRangeSliderDescription : WebSliderBaseDescription
    {
            		/// <summary>
            		/// Backing fields; _input and _change back InputRef and ChangeRef, not
            		/// properties named Input or Change.
            		/// </summary>
            		private double _lower;
		private double _upper;
		private string _ariaLabelLower;
		private string _ariaLabelUpper;
		private string _input;
		private string _change;

        /// <summary>
        /// Overrides the base Type so the value matches the "WebRangeSlider" key used when
        /// registering the factory and metadata.
        /// </summary>
        public override string Type
        {
            get
            {
                return "WebRangeSlider";
            }
        }

        public WebRangeSliderDescription() : base()
        {
        }

        /// <summary>
        /// No ordering check ties Lower to Upper; each setter stores its value as given and calls
        /// MarkDirty even when the new value equals the old one.
        /// </summary>
        [Framework.ClientName("lower")]
		public double Lower
		{
			get
			{
				return this._lower;
			}
			set
			{
				this._lower = value;
                this.MarkDirty("Lower");
			}
		}

        [Framework.ClientName("upper")]
		public double Upper
		{
			get
			{
				return this._upper;
			}
			set
			{
				this._upper = value;
                this.MarkDirty("Upper");
			}
		}

        /// <summary>
        /// Separate aria labels for the two thumbs, both stored as plain strings.
        /// </summary>
        [Framework.ClientName("ariaLabelLower")]
		public string AriaLabelLower
		{
			get
			{
				return this._ariaLabelLower;
			}
			set
			{
				this._ariaLabelLower = value;
                this.MarkDirty("AriaLabelLower");
			}
		}

        [Framework.ClientName("ariaLabelUpper")]
		public string AriaLabelUpper
		{
			get
			{
				return this._ariaLabelUpper;
			}
			set
			{
				this._ariaLabelUpper = value;
                this.MarkDirty("AriaLabelUpper");
			}
		}

        /// <summary>
        /// Holds a reference string for the input event; the metadata types it as
        /// "EventRef::input", and its client name is "inputRef".
        /// </summary>
        [Framework.NativeProperty]
		[Framework.ClientName("inputRef")]
		public string InputRef
		{
			get
			{
				return this._input;
			}
			set
			{
				this._input = value;
                this.MarkDirty("InputRef");
			}
		}

        /// <summary>
        /// Same pattern as InputRef for the change event, typed as "EventRef::change" in the
        /// metadata.
        /// </summary>
        [Framework.NativeProperty]
		[Framework.ClientName("changeRef")]
		public string ChangeRef
		{
			get
			{
				return this._change;
			}
			set
			{
				this._change = value;
                this.MarkDirty("ChangeRef");
			}
		}

    }

	/// <summary>
	/// Builds the range slider dictionary on top of the base slider entries and registers the event
	/// args type it depends on.
	/// </summary>
	public class WebRangeSliderDescriptionMetadata
	{
		private static Dictionary<string, string> _metadata;

		/// <summary>
		/// Marks the dictionary on the context before registering the event args, so a registration
		/// chain that led back to this type would stop at the HasMetadata check instead of
		/// recursing.
		/// </summary>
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
			// Runs only the first time this context sees the range slider dictionary; later
			// Register calls skip it.
			WebRangeSliderValueEventArgsDescriptionMetadata.Register(context);
		}

		/// <summary>
		/// Base slider entries are written first, so any key the base also writes, such as the
		/// qualified name, ends up with the range slider value assigned below.
		/// </summary>
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
            WebSliderBaseDescriptionMetadata.FillMetadata(metadata);
			metadata[ "__qualifiedNameTS"] = $"String:RangeSlider";
			metadata[ "__tagNameWC"] = $"String:igc-range-slider";

            // Property entries use the names of the C# properties, not their client names.
            metadata[ "Lower"] = $"Number:double";
			metadata[ "Upper"] = $"Number:double";
			metadata[ "AriaLabelLower"] = $"String";
			metadata[ "AriaLabelUpper"] = $"String";
			metadata[ "InputRef"] = $"EventRef::input";
			metadata[ "ChangeRef"] = $"EventRef::change";
		}

		/// <summary>
		/// Registers under "WebRangeSlider", which matches the overridden Type property.
		/// </summary>
		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			Func<Object> WebRangeSliderDescriptionConstructor = () =>
			{
				return new WebRangeSliderDescription();
			};
			context.RegisterDescriptionConstructor("WebRangeSlider", WebRangeSliderDescriptionConstructor);
			context.Register("WebRangeSlider", _metadata);
		}
	}

    /// <summary>
    /// Registration order matters here: the base slider module runs before this type's metadata.
    /// </summary>
    [Framework.DontObfuscate]
    public class WebRangeSliderDescriptionModule
    {
        public static void Register(TypeDescriptionContext context)
        {
            // Registers the base slider types first;
            // WebRangeSliderDescriptionMetadata.FillMetadata copies the base slider entries into
            // its own dictionary but registers nothing for the base type.
            WebSliderBaseDescriptionModule.Register(context);
			WebRangeSliderDescriptionMetadata.Register(context);
        }
    }

    /// <summary>
    /// Plain value object carrying the lower and upper values, used as the Detail of the range
    /// slider event args.
    /// </summary>
    [Framework.DontHideAttribute]
    [Framework.DontObfuscate]
    public class WebRangeSliderValueDescription : Description
    {
            		private double _lower;
		private double _upper;
	
        /// <summary>
        /// Virtual here, unlike the override in the range slider, because this class derives
        /// directly from Description.
        /// </summary>
        public virtual string Type
        {
            get
            {
                return "WebRangeSliderValue";
            }
        }

        public WebRangeSliderValueDescription() : base()
        {
        }

        /// <summary>
        /// Setters perform no ordering or range check between the two values.
        /// </summary>
        [Framework.ClientName("lower")]
		public double Lower
		{
			get
			{
				return this._lower;
			}
			set
			{
				this._lower = value;
                this.MarkDirty("Lower");
			}
		}

        [Framework.ClientName("upper")]
		public double Upper
		{
			get
			{
				return this._upper;
			}
			set
			{
				this._upper = value;
                this.MarkDirty("Upper");
			}
		}
    }

	/// <summary>
	/// Metadata for the value object; it depends on no other type, so EnsureMetadata only marks the
	/// dictionary.
	/// </summary>
	public class WebRangeSliderValueDescriptionMetadata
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
		}

		/// <summary>
		/// Only a qualified name is written at type level; there is no tag name entry for this
		/// type.
		/// </summary>
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			metadata[ "__qualifiedNameTS"] = $"String:RangeSliderValue";

            metadata[ "Lower"] = $"Number:double";
			metadata[ "Upper"] = $"Number:double";
		}

		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			Func<Object> WebRangeSliderValueDescriptionConstructor = () =>
			{
				return new WebRangeSliderValueDescription();
			};
			context.RegisterDescriptionConstructor("WebRangeSliderValue", WebRangeSliderValueDescriptionConstructor);
			context.Register("WebRangeSliderValue", _metadata);
		}
	}

    /// <summary>
    /// Event args whose only property is a WebRangeSliderValueDescription held in Detail.
    /// </summary>
    [Framework.DontHideAttribute]
    [Framework.DontObfuscate]
    public class WebRangeSliderValueEventArgsDescription : Description
    {
            		/// <summary>
            		/// Null until Detail is set; the constructor leaves it unassigned.
            		/// </summary>
            		private WebRangeSliderValueDescription _detail;
	
        public virtual string Type
        {
            get
            {
                return "WebRangeSliderValueEventArgs";
            }
        }

        public WebRangeSliderValueEventArgsDescription() : base()
        {
        }

        [Framework.ClientName("detail")]
		public WebRangeSliderValueDescription Detail
		{
			get
			{
				return this._detail;
			}
			// Stores the reference as given; changing Lower or Upper on the held value later does
			// not mark Detail dirty here.
			set
			{
				this._detail = value;
                this.MarkDirty("Detail");
			}
		}
    }

	public class WebRangeSliderValueEventArgsDescriptionMetadata
	{
		private static Dictionary<string, string> _metadata;

		/// <summary>
		/// Marks the dictionary first, then registers the value type that Detail refers to.
		/// </summary>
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
			// Registers WebRangeSliderValue because the Detail entry below names it as an exported
			// type; on a fresh context, registering the range slider therefore registers the event
			// args and then the value type.
			WebRangeSliderValueDescriptionMetadata.Register(context);
		}

		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			metadata[ "__qualifiedNameTS"] = $"String:RangeSliderValueEventArgs";

            // The type name here matches the key WebRangeSliderValueDescriptionMetadata registers
            // under.
            metadata[ "Detail"] = $"ExportedType:WebRangeSliderValue";
		}

		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			Func<Object> WebRangeSliderValueEventArgsDescriptionConstructor = () =>
			{
				return new WebRangeSliderValueEventArgsDescription();
			};
			context.RegisterDescriptionConstructor("WebRangeSliderValueEventArgs", WebRangeSliderValueEventArgsDescriptionConstructor);
			context.Register("WebRangeSliderValueEventArgs", _metadata);
		}
	}

    /// <summary>
    /// Rating component with numeric range settings, flags, a size choice and two event references.
    /// </summary>
    [Framework.DontHideAttribute]
    [Framework.DontObfuscate]
    public class WebRatingDescription : Description
    {
            		/// <summary>
            		/// _change and _hover back ChangeRef and HoverRef respectively.
            		/// </summary>
            		private double _max;
		private double _step;
		private string _name;
		private string _label;
		private string _valueFormat;
		private double _value;
		private bool _disabled;
		private bool _hoverPreview;
		private bool _readonly;
		private bool _single;
		private string _size;
		private string _change;
		private string _hover;
	
        public virtual string Type
        {
            get
            {
                return "WebRating";
            }
        }

        public WebRatingDescription() : base()
        {
        }

        /// <summary>
        /// Max, Step and Value are stored without any check against each other; for example, a
        /// Value of 7 with a Max of 5 is kept as 7.
        /// </summary>
        [Framework.ClientName("max")]
		public double Max
		{
			get
			{
				return this._max;
			}
			set
			{
				this._max = value;
                this.MarkDirty("Max");
			}
		}

        [Framework.ClientName("step")]
		public double Step
		{
			get
			{
				return this._step;
			}
			set
			{
				this._step = value;
                this.MarkDirty("Step");
			}
		}

        [Framework.ClientName("name")]
		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				this._name = value;
                this.MarkDirty("Name");
			}
		}

        [Framework.ClientName("label")]
		public string Label
		{
			get
			{
				return this._label;
			}
			set
			{
				this._label = value;
                this.MarkDirty("Label");
			}
		}

        /// <summary>
        /// Format string for the displayed value, stored as given and typed as a plain string in
        /// the metadata.
        /// </summary>
        [Framework.ClientName("valueFormat")]
		public string ValueFormat
		{
			get
			{
				return this._valueFormat;
			}
			set
			{
				this._valueFormat = value;
                this.MarkDirty("ValueFormat");
			}
		}

        [Framework.ClientName("value")]
		public double Value
		{
			get
			{
				return this._value;
			}
			set
			{
				this._value = value;
                this.MarkDirty("Value");
			}
		}

        [Framework.ClientName("disabled")]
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

        [Framework.ClientName("hoverPreview")]
		public bool HoverPreview
		{
			get
			{
				return this._hoverPreview;
			}
			set
			{
				this._hoverPreview = value;
                this.MarkDirty("HoverPreview");
			}
		}

        /// <summary>
        /// Client name is "readonly", which is a C# keyword only in another casing, so the property
        /// is named Readonly.
        /// </summary>
        [Framework.ClientName("readonly")]
		public bool Readonly
		{
			get
			{
				return this._readonly;
			}
			set
			{
				this._readonly = value;
                this.MarkDirty("Readonly");
			}
		}

        /// <summary>
        /// Stored and reported like the other flags; nothing in this class reads it.
        /// </summary>
        [Framework.ClientName("single")]
		public bool Single
		{
			get
			{
				return this._single;
			}
			set
			{
				this._single = value;
                this.MarkDirty("Single");
			}
		}

        /// <summary>
        /// Stored as a string; the metadata lists Large, Small and Medium as the allowed names for
        /// SizableComponentSize.
        /// </summary>
        [Framework.ClientName("size")]
		public string Size
		{
			get
			{
				return this._size;
			}
			set
			{
				this._size = value;
                this.MarkDirty("Size");
			}
		}

        /// <summary>
        /// Event reference for change, typed "EventRef::change" in the metadata.
        /// </summary>
        [Framework.NativeProperty]
		[Framework.ClientName("changeRef")]
		public string ChangeRef
		{
			get
			{
				return this._change;
			}
			set
			{
				this._change = value;
                this.MarkDirty("ChangeRef");
			}
		}

        /// <summary>
        /// Event reference for hover, typed "EventRef::hover" in the metadata.
        /// </summary>
        [Framework.NativeProperty]
		[Framework.ClientName("hoverRef")]
		public string HoverRef
		{
			get
			{
				return this._hover;
			}
			set
			{
				this._hover = value;
                this.MarkDirty("HoverRef");
			}
		}
    }

	/// <summary>
	/// Metadata for the rating; its first registration on a context also registers
	/// WebNumberEventArgs.
	/// </summary>
	public class WebRatingDescriptionMetadata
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
			// Runs only when the context did not already report this dictionary.
			WebNumberEventArgsDescriptionMetadata.Register(context);
		}

		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			metadata[ "__qualifiedNameTS"] = $"String:Rating";
			metadata[ "__tagNameWC"] = $"String:igc-rating";

            metadata[ "Max"] = $"Number:double";
			metadata[ "Step"] = $"Number:double";
			metadata[ "Name"] = $"String";
			metadata[ "Label"] = $"String";
			metadata[ "ValueFormat"] = $"String";
			metadata[ "Value"] = $"Number:double";
			metadata[ "Disabled"] = $"Boolean";
			metadata[ "HoverPreview"] = $"Boolean";
			metadata[ "Readonly"] = $"Boolean";
			metadata[ "Single"] = $"Boolean";
			// Size is an exported string type; the "@names" entry lists three names separated by
			// semicolons.
			metadata[ "Size"] = $"ExportedType:string:SizableComponentSize";
			metadata["Size@names"] = $"Large;Small;Medium";
			metadata[ "ChangeRef"] = $"EventRef::change";
			metadata[ "HoverRef"] = $"EventRef::hover";
		}

		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			Func<Object> WebRatingDescriptionConstructor = () =>
			{
				return new WebRatingDescription();
			};
			context.RegisterDescriptionConstructor("WebRating", WebRatingDescriptionConstructor);
			context.Register("WebRating", _metadata);
		}
	}

    [Framework.DontObfuscate]
    public class WebRatingDescriptionModule
    {
        public static void Register(TypeDescriptionContext context)
        {
			WebRatingDescriptionMetadata.Register(context);
        }
    }

    /// <summary>
    /// Rating symbol has no properties of its own; its metadata carries only type-level names.
    /// </summary>
    [Framework.DontHideAttribute]
    [Framework.DontObfuscate]
    public class WebRatingSymbolDescription : Description
    {
            	public virtual string Type
        {
            get
            {
                return "WebRatingSymbol";
            }
        }

        public WebRatingSymbolDescription() : base()
        {
        }
    }

	public class WebRatingSymbolDescriptionMetadata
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
		}

		/// <summary>
		/// Only the qualified name and tag name are written, so the dictionary has exactly two
		/// entries.
		/// </summary>
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			metadata[ "__qualifiedNameTS"] = $"String:RatingSymbol";
			metadata[ "__tagNameWC"] = $"String:igc-rating-symbol";

        }

		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			Func<Object> WebRatingSymbolDescriptionConstructor = () =>
			{
				return new WebRatingSymbolDescription();
			};
			context.RegisterDescriptionConstructor("WebRatingSymbol", WebRatingSymbolDescriptionConstructor);
			context.Register("WebRatingSymbol", _metadata);
		}
	}

    /// <summary>
    /// Entry point for the rating symbol type alone.
    /// </summary>
    [Framework.DontObfuscate]
    public class WebRatingSymbolDescriptionModule
    {
        public static void Register(TypeDescriptionContext context)
        {
			WebRatingSymbolDescriptionMetadata.Register(context);
        }
    }

    /// <summary>
    /// Validation state for one record, adding a key and per-field states to the grid validation
    /// state it extends.
    /// </summary>
    [Framework.DontHideAttribute]
    [Framework.DontObfuscate]
    public class WebRecordValidationStateDescription : WebGridValidationStateDescription
    {
            		/// <summary>
            		/// Key accepts any object and is typed "Unknown" in the metadata.
            		/// </summary>
            		private object _key;
		private WebFieldValidationStateDescription[] _fields;
	
        public override string Type
        {
            get
            {
                return "WebRecordValidationState";
            }
        }

        public WebRecordValidationStateDescription() : base()
        {
        }

        [Framework.ClientName("key")]
		public object Key
		{
			get
			{
				return this._key;
			}
			set
			{
				this._key = value;
                this.MarkDirty("Key");
			}
		}

        /// <summary>
        /// Stores the array reference; replacing an element inside the array does not go through
        /// this setter, so it does not call MarkDirty.
        /// </summary>
        [Framework.ClientName("fields")]
		public WebFieldValidationStateDescription[] Fields
		{
			get
			{
				return this._fields;
			}
			set
			{
				this._fields = value;
                this.MarkDirty("Fields");
			}
		}
    }

	/// <summary>
	/// Extends the grid validation state metadata and registers the field validation state type on
	/// first sight.
	/// </summary>
	public class WebRecordValidationStateDescriptionMetadata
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
			// Registers the element type named in the Fields entry, only when this context had not
			// already reported the dictionary.
			WebFieldValidationStateDescriptionMetadata.Register(context);
		}

		/// <summary>
		/// Base entries are copied first, so the record's qualified name and package name replace
		/// any values the base wrote for those keys.
		/// </summary>
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
            WebGridValidationStateDescriptionMetadata.FillMetadata(metadata);
			metadata[ "__qualifiedNameTS"] = $"String:RecordValidationState";
			metadata[ "__packageNameWC"] = $"String:grids";

            // Type-level flag entry typed "Boolean"; it is set on the event args and detail types
            // in this file as well.
            metadata[ "__isPlainObject"] = $"Boolean";
			metadata[ "Key"] = $"Unknown";
			// Array entry giving both the description class of the elements and their exported
			// name.
			metadata[ "Fields"] = $"Array:WebFieldValidationStateDescription:FieldValidationState";
		}

		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			Func<Object> WebRecordValidationStateDescriptionConstructor = () =>
			{
				return new WebRecordValidationStateDescription();
			};
			context.RegisterDescriptionConstructor("WebRecordValidationState", WebRecordValidationStateDescriptionConstructor);
			context.Register("WebRecordValidationState", _metadata);
		}
	}

    /// <summary>
    /// Render function has no properties; it exists so the type name and factory can be registered.
    /// </summary>
    [Framework.DontHideAttribute]
    [Framework.DontObfuscate]
    public class WebRenderFunctionDescription : Description
    {
            	public virtual string Type
        {
            get
            {
                return "WebRenderFunction";
            }
        }

        public WebRenderFunctionDescription() : base()
        {
        }
    }

	public class WebRenderFunctionDescriptionMetadata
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
		}

		/// <summary>
		/// Only the qualified name is written; there is no tag name entry.
		/// </summary>
		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			metadata[ "__qualifiedNameTS"] = $"String:RenderFunction";

        }

		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			Func<Object> WebRenderFunctionDescriptionConstructor = () =>
			{
				return new WebRenderFunctionDescription();
			};
			context.RegisterDescriptionConstructor("WebRenderFunction", WebRenderFunctionDescriptionConstructor);
			context.Register("WebRenderFunction", _metadata);
		}
	}

    /// <summary>
    /// Ripple has no properties; its metadata carries the qualified name and the custom element
    /// tag.
    /// </summary>
    [Framework.DontHideAttribute]
    [Framework.DontObfuscate]
    public class WebRippleDescription : Description
    {
            	public virtual string Type
        {
            get
            {
                return "WebRipple";
            }
        }

        public WebRippleDescription() : base()
        {
        }
    }

	public class WebRippleDescriptionMetadata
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
		}

		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			metadata[ "__qualifiedNameTS"] = $"String:Ripple";
			metadata[ "__tagNameWC"] = $"String:igc-ripple";

        }

		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			Func<Object> WebRippleDescriptionConstructor = () =>
			{
				return new WebRippleDescription();
			};
			context.RegisterDescriptionConstructor("WebRipple", WebRippleDescriptionConstructor);
			context.Register("WebRipple", _metadata);
		}
	}

    /// <summary>
    /// Entry point for the ripple type alone.
    /// </summary>
    [Framework.DontObfuscate]
    public class WebRippleDescriptionModule
    {
        public static void Register(TypeDescriptionContext context)
        {
			WebRippleDescriptionMetadata.Register(context);
        }
    }

    /// <summary>
    /// Event args for row data, with its detail in Detail.
    /// </summary>
    [Framework.DontHideAttribute]
    [Framework.DontObfuscate]
    public class WebRowDataEventArgsDescription : Description
    {
        
		/// <summary>
		/// Static flag and alias kept with the type; the alias matches the qualified name written
		/// in its metadata.
		/// </summary>
		[Framework.DontObfuscate]
		private static bool __marshalByValue = true;
		[Framework.DontObfuscate]
		private static string __marshalByValueAlias = "RowDataEventArgs";
		private WebRowDataEventArgsDetailDescription _detail;
	
        public virtual string Type
        {
            get
            {
                return "WebRowDataEventArgs";
            }
        }

        public WebRowDataEventArgsDescription() : base()
        {
        }

        [Framework.ClientName("detail")]
		public WebRowDataEventArgsDetailDescription Detail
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

	public class WebRowDataEventArgsDescriptionMetadata
	{
		private static Dictionary<string, string> _metadata;

		/// <summary>
		/// Marks the dictionary first, then registers the detail type named by the Detail entry.
		/// </summary>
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
			// Registered only on the first time this context sees the dictionary.
			WebRowDataEventArgsDetailDescriptionMetadata.Register(context);
		}

		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			metadata[ "__qualifiedNameTS"] = $"String:RowDataEventArgs";
			// Marks the event args as a plain object, typed "Boolean" like the other flag entries.
			metadata[ "__isPlainObject"] = $"Boolean";
			metadata[ "Detail"] = $"ExportedType:WebRowDataEventArgsDetail";
		}

		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			Func<Object> WebRowDataEventArgsDescriptionConstructor = () =>
			{
				return new WebRowDataEventArgsDescription();
			};
			context.RegisterDescriptionConstructor("WebRowDataEventArgs", WebRowDataEventArgsDescriptionConstructor);
			context.Register("WebRowDataEventArgs", _metadata);
		}
	}

    /// <summary>
    /// Detail for row data events, extending the base event args detail with the row data and the
    /// owning grid.
    /// </summary>
    [Framework.DontHideAttribute]
    [Framework.DontObfuscate]
    public class WebRowDataEventArgsDetailDescription : WebBaseEventArgsDetailDescription
    {
        
		/// <summary>
		/// Same static flag and alias pattern as the event args type, with an alias matching this
		/// type's qualified name.
		/// </summary>
		[Framework.DontObfuscate]
		private static bool __marshalByValue = true;
		[Framework.DontObfuscate]
		private static string __marshalByValueAlias = "RowDataEventArgsDetail";
		/// <summary>
		/// Data accepts any object, typed "Unknown" in the metadata; Owner holds a grid type
		/// description.
		/// </summary>
		private object _data;
		private WebGridTypeDescription _owner;
	
        public override string Type
        {
            get
            {
                return "WebRowDataEventArgsDetail";
            }
        }

        public WebRowDataEventArgsDetailDescription() : base()
        {
        }

        [Framework.ClientName("data")]
		public object Data
		{
			get
			{
				return this._data;
			}
			set
			{
				this._data = value;
                this.MarkDirty("Data");
			}
		}

        [Framework.ClientName("owner")]
		public WebGridTypeDescription Owner
		{
			get
			{
				return this._owner;
			}
			set
			{
				this._owner = value;
                this.MarkDirty("Owner");
			}
		}
    }

	/// <summary>
	/// Extends the base detail metadata and registers the grid type the Owner entry refers to.
	/// </summary>
	public class WebRowDataEventArgsDetailDescriptionMetadata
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
			// Registers WebGridType because Owner is typed "ExportedType:WebGridType"; skipped
			// when the context already reports this dictionary.
			WebGridTypeDescriptionMetadata.Register(context);
		}

		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
            // Base entries first, so the qualified name and package name written next take
            // precedence over any base value for those keys.
            WebBaseEventArgsDetailDescriptionMetadata.FillMetadata(metadata);
			metadata[ "__qualifiedNameTS"] = $"String:RowDataEventArgsDetail";
			metadata[ "__packageNameWC"] = $"String:grids";

            metadata[ "__isPlainObject"] = $"Boolean";
			metadata[ "Data"] = $"Unknown";
			metadata[ "Owner"] = $"ExportedType:WebGridType";
		}

		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			Func<Object> WebRowDataEventArgsDetailDescriptionConstructor = () =>
			{
				return new WebRowDataEventArgsDetailDescription();
			};
			context.RegisterDescriptionConstructor("WebRowDataEventArgsDetail", WebRowDataEventArgsDetailDescriptionConstructor);
			context.Register("WebRowDataEventArgsDetail", _metadata);
		}
	}

    /// <summary>
    /// Row state: data, index and four flags, each setter calling MarkDirty with its own property
    /// name.
    /// </summary>
    [Framework.DontHideAttribute]
    [Framework.DontObfuscate]
    public class WebRowDirectiveDescription : Description
    {
        
		private object _data;
		private double _index;
		private bool _disabled;
		private bool _pinned;
		private bool _expanded;
		private bool _selected;
	
        public virtual string Type
        {
            get
            {
                return "WebRowDirective";
            }
        }

        public WebRowDirectiveDescription() : base()
        {
        }

        [Framework.ClientName("data")]
		public object Data
		{
			get
			{
				return this._data;
			}
			set
			{
				this._data = value;
                this.MarkDirty("Data");
			}
		}

        /// <summary>
        /// Index is a double, matching the "Number:double" entry in the metadata; no check keeps it
        /// whole or non-negative.
        /// </summary>
        [Framework.ClientName("index")]
		public double Index
		{
			get
			{
				return this._index;
			}
			set
			{
				this._index = value;
                this.MarkDirty("Index");
			}
		}

        [Framework.ClientName("disabled")]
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

        [Framework.ClientName("pinned")]
		public bool Pinned
		{
			get
			{
				return this._pinned;
			}
			set
			{
				this._pinned = value;
                this.MarkDirty("Pinned");
			}
		}

        [Framework.ClientName("expanded")]
		public bool Expanded
		{
			get
			{
				return this._expanded;
			}
			set
			{
				this._expanded = value;
                this.MarkDirty("Expanded");
			}
		}

        [Framework.ClientName("selected")]
		public bool Selected
		{
			get
			{
				return this._selected;
			}
			set
			{
				this._selected = value;
                this.MarkDirty("Selected");
			}
		}
    }

	/// <summary>
	/// Metadata for the row; it has no dependent types, so EnsureMetadata only marks the
	/// dictionary.
	/// </summary>
	public class WebRowDirectiveDescriptionMetadata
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
		}

		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			metadata[ "__qualifiedNameTS"] = $"String:RowDirective";
			metadata[ "__packageNameWC"] = $"String:grids";

            // Type-level flag entry for this row type, written alongside the grids package name.
            metadata[ "__manageCollectionInMarkup"] = $"Boolean";
			metadata[ "Data"] = $"Unknown";
			metadata[ "Index"] = $"Number:double";
			metadata[ "Disabled"] = $"Boolean";
			metadata[ "Pinned"] = $"Boolean";
			metadata[ "Expanded"] = $"Boolean";
			metadata[ "Selected"] = $"Boolean";
		}

		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			Func<Object> WebRowDirectiveDescriptionConstructor = () =>
			{
				return new WebRowDirectiveDescription();
			};
			context.RegisterDescriptionConstructor("WebRowDirective", WebRowDirectiveDescriptionConstructor);
			context.Register("WebRowDirective", _metadata);
		}
	}

    /// <summary>
    /// Event args for the end of a row drag, with its detail in Detail.
    /// </summary>
    [Framework.DontHideAttribute]
    [Framework.DontObfuscate]
    public class WebRowDragEndEventArgsDescription : Description
    {
        
		/// <summary>
		/// Static flag and alias pattern again; the alias matches the qualified name written in the
		/// metadata.
		/// </summary>
		[Framework.DontObfuscate]
		private static bool __marshalByValue = true;
		[Framework.DontObfuscate]
		private static string __marshalByValueAlias = "RowDragEndEventArgs";
		private WebRowDragEndEventArgsDetailDescription _detail;
	
        public virtual string Type
        {
            get
            {
                return "WebRowDragEndEventArgs";
            }
        }

        public WebRowDragEndEventArgsDescription() : base()
        {
        }

        [Framework.ClientName("detail")]
		public WebRowDragEndEventArgsDetailDescription Detail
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

	public class WebRowDragEndEventArgsDescriptionMetadata
	{
		private static Dictionary<string, string> _metadata;

		/// <summary>
		/// Marks the dictionary first, then registers the drag-end detail type named by the Detail
		/// entry.
		/// </summary>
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
			// Runs only on the first time this context sees this dictionary.
			WebRowDragEndEventArgsDetailDescriptionMetadata.Register(context);
		}

		internal static void FillMetadata(Dictionary<string, string> metadata)
		{
			metadata[ "__qualifiedNameTS"] = $"String:RowDragEndEventArgs";
			metadata[ "__isPlainObject"] = $"Boolean";
			metadata[ "Detail"] = $"ExportedType:WebRowDragEndEventArgsDetail";
		}

		/// <summary>
		/// Registers under "WebRowDragEndEventArgs", the same string the Type property returns.
		/// </summary>
		public static void Register(TypeDescriptionContext context)
		{
			EnsureMetadata(context);
			Func<Object> WebRowDragEndEventArgsDescriptionConstructor = () =>
			{
				return new WebRowDragEndEventArgsDescription();
			};
			context.RegisterDescriptionConstructor("WebRowDragEndEventArgs", WebRowDragEndEventArgsDescriptionConstructor);
			context.Register("WebRowDragEndEventArgs", _metadata);
		}
	}
}
