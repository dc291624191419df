/*
 * Describes the column-pin event arguments, whose only property is a Detail object, and registers
 * their metadata. Setting Detail marks that property dirty. Registration fills a static dictionary
 * once, registers the detail type's metadata when the context reports this dictionary as unseen,
 * and then records a factory and the metadata under "WebPinColumnEventArgs".
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{
    [DontHideAttribute]
    [DontObfuscateAttribute]
    public class WebPinColumnEventArgsDescription  : Description
    {
        
        private WebPinColumnEventArgsDetailDescription _detail;
        
        public virtual string Type
        {
            // This key matches the one Register passes to RegisterDescriptionConstructor and
            // context.Register.
            get { return "WebPinColumnEventArgs"; }
        }
        
        [ClientName("detail")]
        public WebPinColumnEventArgsDetailDescription Detail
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
		static string __marshalByValueAlias = "PinColumnEventArgs";
    }


    public class WebPinColumnEventArgsDescriptionMetadata  
    {
        
        static Dictionary<string, string> _metadata;
        
        static void EnsureMetadata(TypeDescriptionContext context)
		{
			if (_metadata == null)
			{
				_metadata = new Dictionary<string, string>();
				FillMetadata(_metadata);
			}

			// Once the context reports this dictionary as known, the method returns early and
			// skips registering the detail type again.
			if (context.HasMetadata(_metadata))
				return;

			context.MarkSeen(_metadata);

            WebPinColumnEventArgsDetailDescriptionMetadata.Register(context);
        
		}
        
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            #region metadata
            metadata["__qualifiedNameTS"] = "String:PinColumnEventArgs";
			metadata["__isPlainObject"] = @"Boolean";
			// The Detail entry points at the "WebPinColumnEventArgsDetail" key, which the call in
			// EnsureMetadata registers.
			metadata["Detail"] = @"ExportedType:WebPinColumnEventArgsDetail";
			#endregion
        }
        
        public static void Register(TypeDescriptionContext context)
        {
            // The metadata must exist before the two registrations below use _metadata.
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebPinColumnEventArgs", () => new WebPinColumnEventArgsDescription());
            context.Register("WebPinColumnEventArgs", _metadata);
        }
    }
}
