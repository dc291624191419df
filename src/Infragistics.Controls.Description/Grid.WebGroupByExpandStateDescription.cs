/*
 * Describes the expand state of one group in a grouped grid: an Expanded flag plus a Hierarchy
 * array of group keys. The metadata class maps both properties to type tags. Unless the context
 * already reports this dictionary, it registers the group key type before this type's own
 * constructor and dictionary are registered.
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
    public class WebGroupByExpandStateDescription : Description
    {
        #region fields

        private System.Boolean _expanded;
        private WebGroupByKeyDescription[] _hierarchy;

        #endregion

        #region Type
        public virtual string Type { get { return "WebGroupByExpandState"; } }
        #endregion
        #region Properties

        [ClientName("expanded")]
        public bool Expanded
        {
            get => _expanded;
            set
            {
                _expanded = value;
                MarkDirty("Expanded");
            }
        }

        [ClientName("hierarchy")]
        public WebGroupByKeyDescription[] Hierarchy
        {
            get => _hierarchy;
            set
            {
                // Only assigning a whole array reaches MarkDirty, since writing into an element of
                // the array already stored does not pass through this setter.
                _hierarchy = value;
                MarkDirty("Hierarchy");
            }
        }
        #endregion
        
        #region Metadata

        
        
        
        #endregion
    }

    public class WebGroupByExpandStateDescriptionMetadata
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

            // A context that reports this dictionary returns before MarkSeen, so the key type is
            // not registered again from here.
            if (context.HasMetadata(_metadata))
            {
                return;
            }
            context.MarkSeen(_metadata);
            WebGroupByKeyDescriptionMetadata.Register(context);
        }

        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            metadata["__qualifiedNameTS"] = "String:GroupByExpandState";
            metadata["__packageNameWC"] = "String:grids";
            metadata["__isPlainObject"] = "Boolean";
            metadata["Expanded"] = "Boolean";
            // Array tags name the C# element description type and then the client type, and
            // GroupByKey matches the __qualifiedNameTS payload that
            // WebGroupByKeyDescriptionMetadata writes.
            metadata["Hierarchy"] = "Array:WebGroupByKeyDescription:GroupByKey";
        }

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebGroupByExpandState", () => new WebGroupByExpandStateDescription());
            context.Register("WebGroupByExpandState", _metadata!);
        }

        #endregion
    }

}
