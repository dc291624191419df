/*
 * Describes the row-pin event arguments, which carry one Detail object, and registers their
 * metadata. The Detail setter marks the property dirty. Registration lazily builds a shared static
 * dictionary. When the context reports it as unseen, registration also registers the row-pin
 * detail metadata. It then adds a factory and the dictionary under "WebPinRowEventArgs".
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{
    [DontHideAttribute]
    [DontObfuscateAttribute]
    public class WebPinRowEventArgsDescription  : Description
    {
        
        private WebPinRowEventArgsDetailDescription _detail;
        
        public virtual string Type
        {
            // The Register method uses the same key string.
            get { return "WebPinRowEventArgs"; }
        }
        
        [ClientName("detail")]
        public WebPinRowEventArgsDetailDescription Detail
        {
            get
            {
                return _detail;
            }
            set
            {
                _detail = value;
                MarkDirty("Detail");
            }
        }
        
        [DontObfuscateAttribute]
		static bool __marshalByValue = true;

		[DontObfuscateAttribute]
		static string __marshalByValueAlias = "PinRowEventArgs";
    }


    public class WebPinRowEventArgsDescriptionMetadata  
    {
        
        static Dictionary<string, string> _metadata;
        
        static void EnsureMetadata(TypeDescriptionContext context)
		{
			if (_metadata == null)
			{
				_metadata = new Dictionary<string, string>();
				FillMetadata(_metadata);
			}

			// An early return here means the detail type's metadata is registered only on the pass
			// where this dictionary is first marked seen.
			if (context.HasMetadata(_metadata))
				return;

			context.MarkSeen(_metadata);

            WebPinRowEventArgsDetailDescriptionMetadata.Register(context);
        
		}
        
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            #region metadata
            metadata["__qualifiedNameTS"] = "String:PinRowEventArgs";
			metadata["__isPlainObject"] = @"Boolean";
			metadata["Detail"] = @"ExportedType:WebPinRowEventArgsDetail";
			#endregion
        }
        
        public static void Register(TypeDescriptionContext context)
        {
            // Calling EnsureMetadata first guarantees _metadata is non-null before it is
            // registered.
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebPinRowEventArgs", () => new WebPinRowEventArgsDescription());
            context.Register("WebPinRowEventArgs", _metadata);
        }
    }
}
