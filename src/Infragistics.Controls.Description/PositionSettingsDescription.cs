/*
 * Describes positioning settings: a target object, horizontal and vertical directions and start
 * points stored as strings, and a minimum size. It also registers the matching metadata. Every
 * setter stores the value and marks its own property name dirty. The metadata tags the four
 * direction strings with named alignment types and lists their allowed names. It marks the target
 * as "Unknown" and links MinSize to the WebSize type, whose metadata EnsureMetadata registers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics.Controls.Description
{
    [DontHideAttribute]
    [DontObfuscateAttribute]
    public class WebPositionSettingsDescription  : Description
    {
        
        /// <summary>
        /// Target is an untyped object. The metadata describes it only as "Unknown", so no
        /// description type is registered for it.
        /// </summary>
        private object _target;
        /// <summary>
        /// The direction and start-point fields are plain strings. They are limited to the names
        /// listed in the metadata only by convention, not by any check in these setters.
        /// </summary>
        private string _horizontalDirection;
        private string _verticalDirection;
        private string _horizontalStartPoint;
        private string _verticalStartPoint;
        /// <summary>
        /// This is the only property here whose type is another description, and it is the reason
        /// EnsureMetadata registers WebSizeDescriptionMetadata.
        /// </summary>
        private WebSizeDescription _minSize;
        
        public virtual string Type
        {
            get { return "WebPositionSettings"; }
        }
        
        [ClientName("target")]
        public object Target
        {
            get
            {
                return _target;
            }
            set
            {
                _target = value;
                MarkDirty("Target");
            }
        }
        
        [ClientName("horizontalDirection")]
        public string HorizontalDirection
        {
            get
            {
                return _horizontalDirection;
            }
            set
            {
                _horizontalDirection = value;
                MarkDirty("HorizontalDirection");
            }
        }
        
        [ClientName("verticalDirection")]
        public string VerticalDirection
        {
            get
            {
                return _verticalDirection;
            }
            set
            {
                _verticalDirection = value;
                MarkDirty("VerticalDirection");
            }
        }
        
        [ClientName("horizontalStartPoint")]
        public string HorizontalStartPoint
        {
            get
            {
                return _horizontalStartPoint;
            }
            set
            {
                _horizontalStartPoint = value;
                MarkDirty("HorizontalStartPoint");
            }
        }
        
        [ClientName("verticalStartPoint")]
        public string VerticalStartPoint
        {
            get
            {
                return _verticalStartPoint;
            }
            set
            {
                _verticalStartPoint = value;
                MarkDirty("VerticalStartPoint");
            }
        }
        
        [ClientName("minSize")]
        public WebSizeDescription MinSize
        {
            get
            {
                return _minSize;
            }
            set
            {
                _minSize = value;
                MarkDirty("MinSize");
            }
        }
    }


    public class WebPositionSettingsDescriptionMetadata  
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

            // This runs only when the context does not already report this dictionary as known, so
            // the size metadata is not registered again on later calls.
            WebSizeDescriptionMetadata.Register(context);
        
		}
        
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            #region metadata
            metadata["__qualifiedNameTS"] = "String:PositionSettings";
			metadata["__packageNameWC"] = "String:grids";
			metadata["__isPlainObject"] = @"Boolean";
			metadata["Target"] = @"Unknown";
			// The horizontal entries share the type GridHorizontalAlignment, with three names
			// split on semicolons: Left, Center and Right.
			metadata["HorizontalDirection"] = @"ExportedType:string:GridHorizontalAlignment";
			metadata["HorizontalDirection@names"] = @"Left;Center;Right";
			// The vertical entries use GridVerticalAlignment, again with three names: Top, Middle
			// and Bottom.
			metadata["VerticalDirection"] = @"ExportedType:string:GridVerticalAlignment";
			metadata["VerticalDirection@names"] = @"Top;Middle;Bottom";
			metadata["HorizontalStartPoint"] = @"ExportedType:string:GridHorizontalAlignment";
			metadata["HorizontalStartPoint@names"] = @"Left;Center;Right";
			metadata["VerticalStartPoint"] = @"ExportedType:string:GridVerticalAlignment";
			metadata["VerticalStartPoint@names"] = @"Top;Middle;Bottom";
			// MinSize points at the "WebSize" key registered by the call in EnsureMetadata.
			metadata["MinSize"] = @"ExportedType:WebSize";
			#endregion
        }
        
        public static void Register(TypeDescriptionContext context)
        {
            // EnsureMetadata fills _metadata before it is handed to context.Register.
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebPositionSettings", () => new WebPositionSettingsDescription());
            context.Register("WebPositionSettings", _metadata);
        }
    }
}
