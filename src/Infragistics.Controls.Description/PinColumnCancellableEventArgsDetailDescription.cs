/*
 * Supplies the description and metadata for the detail payload of the cancellable column-pin
 * event. The class adds no properties of its own beyond Type. Its metadata starts from the
 * WebCancelableEventArgsDetailDescription entries and then adds its own name, package and
 * plain-object flag.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{
    [DontHideAttribute]
    [DontObfuscateAttribute]
    public class WebPinColumnCancellableEventArgsDetailDescription  : WebCancelableEventArgsDetailDescription
    {
        public override string Type
        {
            get { return "WebPinColumnCancellableEventArgsDetail"; }
        }
        
        [DontObfuscateAttribute]
		static bool __marshalByValue = true;

		[DontObfuscateAttribute]
		static string __marshalByValueAlias = "PinColumnCancellableEventArgsDetail";
    }


    public class WebPinColumnCancellableEventArgsDetailDescriptionMetadata  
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

			// No nested description types are registered here, because this class declares no
			// property of another description type.
			context.MarkSeen(_metadata);
		}
        
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            #region metadata
            // The base entries go in first so that the assignments below overwrite any key they
            // share, such as __qualifiedNameTS. Swapping the order would let the base values win.
            WebCancelableEventArgsDetailDescriptionMetadata.FillMetadata(metadata);
            metadata["__qualifiedNameTS"] = "String:PinColumnCancellableEventArgsDetail";
			metadata["__packageNameWC"] = "String:grids";
			metadata["__isPlainObject"] = @"Boolean";
			#endregion
        }
        
        public static void Register(TypeDescriptionContext context)
        {
            // EnsureMetadata fills _metadata before context.Register receives it, so no null
            // dictionary is passed on the first call.
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebPinColumnCancellableEventArgsDetail", () => new WebPinColumnCancellableEventArgsDetailDescription());
            context.Register("WebPinColumnCancellableEventArgsDetail", _metadata);
        }
    }
}
