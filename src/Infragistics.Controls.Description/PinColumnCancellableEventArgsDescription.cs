/*
 * Describes the cancellable column-pin event arguments as an object the client side can exchange,
 * and registers what is known about its shape with a TypeDescriptionContext. The description class
 * holds one Detail object and calls MarkDirty("Detail") each time it is set. The metadata class
 * fills one static dictionary on first use and reuses it. Register runs EnsureMetadata, which also
 * registers the detail type's metadata, then adds a factory and the dictionary under the key
 * "WebPinColumnCancellableEventArgs".
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{
    [DontHideAttribute]
    [DontObfuscateAttribute]
    public class WebPinColumnCancellableEventArgsDescription  : Description
    {
        
        private WebPinColumnCancellableEventArgsDetailDescription _detail;
        
        /// <summary>
        /// The returned string is the same key that Register uses for both the constructor and the
        /// metadata.
        /// </summary>
        public virtual string Type
        {
            get { return "WebPinColumnCancellableEventArgs"; }
        }
        
        [ClientName("detail")]
        public WebPinColumnCancellableEventArgsDetailDescription Detail
        {
            get
            {
                return _detail;
            }
            set
            {
                // The field is stored before MarkDirty runs, so anything that reacts to the dirty
                // mark reads the new value.
                _detail = value;
                MarkDirty("Detail");
            }
        }
        
        [DontObfuscateAttribute]
		static bool __marshalByValue = true;

		[DontObfuscateAttribute]
		static string __marshalByValueAlias = "PinColumnCancellableEventArgs";
    }


    public class WebPinColumnCancellableEventArgsDescriptionMetadata  
    {
        
        static Dictionary<string, string> _metadata;
        
        /// <summary>
        /// The dictionary is built once per process and shared by every context. The detail type is
        /// registered only when this context does not already report the dictionary as known.
        /// </summary>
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

            WebPinColumnCancellableEventArgsDetailDescriptionMetadata.Register(context);
        
		}
        
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            #region metadata
            metadata["__qualifiedNameTS"] = "String:PinColumnCancellableEventArgs";
			metadata["__isPlainObject"] = @"Boolean";
			// The "ExportedType:" value names the type key that the detail metadata class
			// registers, which is why EnsureMetadata registers that class.
			metadata["Detail"] = @"ExportedType:WebPinColumnCancellableEventArgsDetail";
			#endregion
        }
        
        public static void Register(TypeDescriptionContext context)
        {
            // Register must call EnsureMetadata first. On the very first call, _metadata is still
            // null until EnsureMetadata fills it.
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebPinColumnCancellableEventArgs", () => new WebPinColumnCancellableEventArgsDescription());
            context.Register("WebPinColumnCancellableEventArgs", _metadata);
        }
    }
}
