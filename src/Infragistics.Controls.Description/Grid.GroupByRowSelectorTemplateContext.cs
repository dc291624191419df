/*
 * Describes the context handed to a grid's group-by row selector template as a description object
 * whose one property, Implicit, holds the template details. Register first runs EnsureMetadata,
 * which fills a shared static dictionary of property keys and type tags on first use. Unless the
 * context already reports that dictionary, it marks it seen and registers the details type that
 * Implicit points to. Register then adds a constructor and the dictionary under the name
 * WebGroupByRowSelectorTemplateContext.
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
    public class WebGroupByRowSelectorTemplateContextDescription : Description
    {
        #region fields

        private WebGroupByRowSelectorTemplateDetailsDescription _implicit;

        #endregion

        /// <summary>
        /// Returns the name that the metadata class below passes to RegisterDescriptionConstructor
        /// and Register, so change both together.
        /// </summary>
        public virtual string Type { get { return "WebGroupByRowSelectorTemplateContext"; } }
        #region Properties

        [ClientName("implicit")]
        public WebGroupByRowSelectorTemplateDetailsDescription Implicit
        {
            get => _implicit;
            set
            {
                _implicit = value;
                // MarkDirty receives the C# property name, which is also the key that FillMetadata
                // uses for this property's type tag.
                MarkDirty("Implicit");
            }
        }
        #endregion
        
        #region Metadata

        
        
        


        [DontObfuscate]
        private static bool __marshalByValue = true;

        [DontObfuscate]
        private static string __marshalByValueAlias = "GroupByRowSelectorTemplateContext";
        #endregion
    }

    public class WebGroupByRowSelectorTemplateContextDescriptionMetadata
    {
        #region Equality Members

        #endregion

        #region GetHashCode


    
        #endregion

        #region Clone


        #endregion

        #region EnsureMetadata


        /// <summary>
        /// Null until the first EnsureMetadata call, then filled once and shared by every context,
        /// which is why Register can use the null-forgiving operator after EnsureMetadata.
        /// </summary>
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
            // Marking the dictionary as seen before registering dependents means a later call with
            // the same context returns at the HasMetadata check above.
            context.MarkSeen(_metadata);
            WebGroupByRowSelectorTemplateDetailsDescriptionMetadata.Register(context);
        }

        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            metadata["__qualifiedNameTS"] = "String:GroupByRowSelectorTemplateContext";
            metadata["__packageNameWC"] = "String:grids";
            metadata["__isPlainObject"] = "Boolean";
            metadata["Implicit"] = "ExportedType:WebGroupByRowSelectorTemplateDetails";
        }

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebGroupByRowSelectorTemplateContext", () => new WebGroupByRowSelectorTemplateContextDescription());
            context.Register("WebGroupByRowSelectorTemplateContext", _metadata!);
        }

        #endregion
    }

}
