/*
 * Describes a position strategy that holds one settings object, and registers its metadata.
 * Registration chains through nested types. On a context that has seen none of them, Register here
 * registers WebPositionSettings, and that in turn registers WebSize. Each level then adds its own
 * factory and dictionary.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{
    [DontHideAttribute]
    [DontObfuscateAttribute]
    public class WebPositionStrategyDescription  : Description
    {
        
        /// <summary>
        /// The settings object is the only nested description, which is why EnsureMetadata
        /// registers WebPositionSettingsDescriptionMetadata.
        /// </summary>
        private WebPositionSettingsDescription _settings;
        
        public virtual string Type
        {
            get { return "WebPositionStrategy"; }
        }
        
        [ClientName("settings")]
        public WebPositionSettingsDescription Settings
        {
            get
            {
                return _settings;
            }
            set
            {
                _settings = value;
                // MarkDirty receives the C# property name "Settings".
                MarkDirty("Settings");
            }
        }
    }


    public class WebPositionStrategyDescriptionMetadata  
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

			// The settings type is registered only after this dictionary is marked, on the path
			// that did not return early.
			context.MarkSeen(_metadata);

            WebPositionSettingsDescriptionMetadata.Register(context);
        
		}
        
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            #region metadata
            metadata["__qualifiedNameTS"] = "String:PositionStrategy";
			metadata["__packageNameWC"] = "String:grids";
			metadata["__isPlainObject"] = @"Boolean";
			metadata["Settings"] = @"ExportedType:WebPositionSettings";
			#endregion
        }
        
        public static void Register(TypeDescriptionContext context)
        {
            // _metadata must be filled before it is registered, which is why EnsureMetadata runs
            // first.
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebPositionStrategy", () => new WebPositionStrategyDescription());
            context.Register("WebPositionStrategy", _metadata);
        }
    }
}
