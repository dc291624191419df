/*
 * Describes the context handed to a grid's group-by row template; its single Implicit property is
 * the group record being rendered. When the context does not yet report this dictionary,
 * EnsureMetadata registers WebGroupByRecordDescriptionMetadata, and through it the sorting
 * expression and column type. Register then adds this type's constructor and dictionary under
 * WebGroupByRowTemplateContext.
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
    public class WebGroupByRowTemplateContextDescription : Description
    {
        #region fields

        private WebGroupByRecordDescription _implicit;

        #endregion

        #region Type
        /// <summary>
        /// Must equal the name that Register uses below; the by-value alias further down is the
        /// same name without the Web prefix.
        /// </summary>
        public virtual string Type { get { return "WebGroupByRowTemplateContext"; } }
        #endregion
        #region Properties

        [ClientName("implicit")]
        public WebGroupByRecordDescription Implicit
        {
            get => _implicit;
            set
            {
                _implicit = value;
                // MarkDirty gets the C# name Implicit, which is also the metadata key, while the
                // client sees the property as implicit.
                MarkDirty("Implicit");
            }
        }
        #endregion
        
        #region Metadata

        
        
        


        [DontObfuscate]
        private static bool __marshalByValue = true;

        [DontObfuscate]
        private static string __marshalByValueAlias = "GroupByRowTemplateContext";
        #endregion
    }

    public class WebGroupByRowTemplateContextDescriptionMetadata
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
            context.MarkSeen(_metadata);
            // Registering the record type here means that the ExportedType:WebGroupByRecord tag
            // written by FillMetadata names a type whose Register call has already run by the time
            // this type is added.
            WebGroupByRecordDescriptionMetadata.Register(context);
        }

        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            metadata["__qualifiedNameTS"] = "String:GroupByRowTemplateContext";
            metadata["__packageNameWC"] = "String:grids";
            metadata["__isPlainObject"] = "Boolean";
            metadata["Implicit"] = "ExportedType:WebGroupByRecord";
        }

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebGroupByRowTemplateContext", () => new WebGroupByRowTemplateContextDescription());
            context.Register("WebGroupByRowTemplateContext", _metadata!);
        }

        #endregion
    }

}
