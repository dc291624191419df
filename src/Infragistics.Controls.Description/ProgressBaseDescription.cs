/*
 * Builds and registers metadata for a progress base type that has no description class here.
 * Register records only the metadata under "WebProgressBase" and adds no constructor. The metadata
 * lists numeric, boolean and string properties. It also has a Variant string limited by name to
 * five values.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{
    public class WebProgressBaseDescriptionMetadata  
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
		}
        
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            #region metadata
            metadata["__qualifiedNameTS"] = "String:ProgressBase";
			metadata["Max"] = @"Number:double";
			metadata["Value"] = @"Number:double";
			metadata["Variant"] = @"ExportedType:string:ProgressBaseVariant";
			// The five names are split on semicolons: Primary, Info, Success, Warning and Danger.
			metadata["Variant@names"] = @"Primary;Info;Success;Warning;Danger";
			metadata["AnimationDuration"] = @"Number:double";
			metadata["Indeterminate"] = @"Boolean";
			metadata["HideLabel"] = @"Boolean";
			metadata["LabelFormat"] = @"String";
			#endregion
        }
        
        public static void Register(TypeDescriptionContext context)
        {
            // EnsureMetadata fills _metadata before context.Register reads it.
            EnsureMetadata(context);
            context.Register("WebProgressBase", _metadata);
        }
    }


    
    [DontObfuscateAttribute]
    public class WebProgressBaseDescriptionModule  
    {
        
        public static void Register(TypeDescriptionContext context)
        {
            
        }
    }
}
