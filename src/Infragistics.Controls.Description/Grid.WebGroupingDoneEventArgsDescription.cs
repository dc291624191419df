/*
 * Describes the arguments of the event raised once grouping is done, wrapping a detail object in
 * Detail. The metadata class records a qualified name, a plain-object flag and Detail's type tag.
 * It registers the detail type before registering this one under WebGroupingDoneEventArgs.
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
    public class WebGroupingDoneEventArgsDescription : Description
    {
        #region fields

        /// <summary>
        /// Holds the detail description by reference; the grouped and ungrouped column lists live
        /// on that object, not here.
        /// </summary>
        private WebGroupingDoneEventArgsDetailDescription _detail;

        #endregion

        #region Type
        public virtual string Type { get { return "WebGroupingDoneEventArgs"; } }
        #endregion
        #region Properties

        [ClientName("detail")]
        public WebGroupingDoneEventArgsDetailDescription Detail
        {
            get => _detail;
            set
            {
                _detail = value;
                MarkDirty("Detail");
            }
        }
        #endregion
        
        #region Metadata

        
        


        [DontObfuscate]
        private static bool __marshalByValue = true;

        [DontObfuscate]
        private static string __marshalByValueAlias = "GroupingDoneEventArgs";
        #endregion
    }

    public class WebGroupingDoneEventArgsDescriptionMetadata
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
            // Registering the detail type in turn registers the sorting expression and column
            // description types, when the context does not already report their dictionaries.
            WebGroupingDoneEventArgsDetailDescriptionMetadata.Register(context);
        }

        internal static void FillMetadata(Dictionary<string, string> metadata)
        {
            metadata["__qualifiedNameTS"] = "String:GroupingDoneEventArgs";
            // Unlike the detail type, no __packageNameWC key is written here, so this dictionary
            // holds three entries.
            metadata["__isPlainObject"] = "Boolean";
            metadata["Detail"] = "ExportedType:WebGroupingDoneEventArgsDetail";
        }

        public static void Register(TypeDescriptionContext context)
        {
            EnsureMetadata(context);
            context.RegisterDescriptionConstructor("WebGroupingDoneEventArgs", () => new WebGroupingDoneEventArgsDescription());
            context.Register("WebGroupingDoneEventArgs", _metadata!);
        }

        #endregion
    }

}
