/*
 * Describes the event arguments raised for a group-by row template, carrying the template context
 * in Detail. Registration is a chain: this type's EnsureMetadata registers the row template
 * context, whose own EnsureMetadata registers the group record. The group record then registers
 * the sorting expression, itself and the column type, so one Register call here reaches at least
 * five description names.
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
    public class WebGroupByRowTemplateContextEventArgsDescription : Description
    {
        #region fields

        private WebGroupByRowTemplateContextDescription _detail;

        #endregion

        #region Type
        public virtual string Type { get { return "WebGroupByRowTemplateContextEventArgs"; } }
        #endregion
        #region Properties

        [ClientName("detail")]
        public WebGroupByRowTemplateContextDescription Detail
        {
            get => _detail;
            set
            {
                _detail = value;
                // Replacing Detail calls MarkDirty, but changes made inside the held context
                // object do not reach this setter.
                MarkDirty("Detail");
            }
        }
        #endregion
        
        #region Metadata

        
        
        


        [DontObfuscate]
        private static bool __marshalByValue = true;

        [DontObfuscate]
        private static string __marshalByValueAlias = "GroupByRowTemplateContextEventArgs";
        #endregion
    }

    public class WebGroupByRowTemplateContextEventArgsDescriptionMetadata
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

            // If the context already reports this dictionary, the whole dependency chain below is
            // skipped.
            if (context.HasMetadata(_metadata))
            {
                return;
            }
            context.MarkSeen(_metadata);
            WebGroupByRowTemplateContextDescriptionMetadata.Register(context);
        }

        /// <summary>
        /// Only two keys are written here, the qualified name and Detail; no package name or
        /// plain-object flag is set for this type.
        /// </summary>
        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            metadata["__qualifiedNameTS"] = "String:GroupByRowTemplateContextEventArgs";
            // The tag names WebGroupByRowTemplateContext, the same name that
            // WebGroupByRowTemplateContextDescriptionMetadata.Register uses.
            metadata["Detail"] = "ExportedType:WebGroupByRowTemplateContext";
        }

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebGroupByRowTemplateContextEventArgs", () => new WebGroupByRowTemplateContextEventArgsDescription());
            context.Register("WebGroupByRowTemplateContextEventArgs", _metadata!);
        }

        #endregion
    }

}
