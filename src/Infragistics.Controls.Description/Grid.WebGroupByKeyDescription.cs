/*
 * Describes one group key: the field a grid groups by and the value shared by that group. Its
 * metadata class fills a five-entry dictionary and registers it under WebGroupByKey. It has no
 * dependent types, so EnsureMetadata does nothing after MarkSeen.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Infragistics.Controls.Chart;
using Infragistics.Controls.Editors;
using Infragistics.Controls.Events;
using Infragistics.Controls.Exporting;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Layouts;
using Infragistics.Controls.Menus;
#nullable enable
namespace Infragistics.Controls.Description
{

    [DontObfuscate]
    [DontHide]
    public class WebGroupByKeyDescription : Description
    {
        #region fields

        private System.String _fieldName;
        /// <summary>
        /// Typed object so any value can be stored, and the metadata tags it Unknown rather than
        /// with a concrete type.
        /// </summary>
        private System.Object _value;

        #endregion

        #region Type
        public virtual string Type { get { return "WebGroupByKey"; } }
        #endregion
        #region Properties

        [ClientName("fieldName")]
        public string FieldName
        {
            get => _fieldName;
            set
            {
                _fieldName = value;
                // Setters store the value as given, null included, and pass MarkDirty the C#
                // property name that serves as the metadata key.
                MarkDirty("FieldName");
            }
        }

        [ClientName("value")]
        public Object Value
        {
            get => _value;
            set
            {
                _value = value;
                MarkDirty("Value");
            }
        }
        #endregion
        
        #region Metadata

        
        
        
        #endregion
    }

    public class WebGroupByKeyDescriptionMetadata
    {
        #region Equality Members

        #endregion

        #region GetHashCode


    
        #endregion

        #region Clone


        #endregion

        #region EnsureMetadata


        static Dictionary<string, string>? _metadata;

        static void EnsureMetadata(TypeDescriptionContext context)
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
            // Nothing follows MarkSeen because FieldName and Value reference no other description
            // types that need registration.
            context.MarkSeen(_metadata);
        }

        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            metadata["__qualifiedNameTS"] = "String:GroupByKey";
            metadata["__packageNameWC"] = "String:grids";
            metadata["__isPlainObject"] = "Boolean";
            // The String tag here has no payload after a colon, unlike the qualified and package
            // name entries above.
            metadata["FieldName"] = "String";
            metadata["Value"] = "Unknown";
        }

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebGroupByKey", () => new WebGroupByKeyDescription());
            context.Register("WebGroupByKey", _metadata!);
        }

        #endregion
    }

}
