/*
 * Supplies the row-selector template details' property table and constructor to a
 * TypeDescriptionContext. The table holds only this type's entries, with no base set, and is built
 * once in a static field on the first EnsureMetadata call. No dependent type is registered, as
 * none of the entries names an exported type, so the context check only guards the MarkSeen call.
 */
using Infragistics.Controls.Description;
using System;
using System.Collections.Generic;
namespace Infragistics.Controls.Description {
  public class WebRowSelectorTemplateDetailsDescriptionMetadata
  {
    private static System.Collections.Generic.Dictionary<string, string> _metadata;
    private static void EnsureMetadata(TypeDescriptionContext context)
    {
      if (_metadata == null) {
        _metadata = new System.Collections.Generic.Dictionary<string, string>();
        WebRowSelectorTemplateDetailsDescriptionMetadata.FillMetadata(_metadata);
      }
      if (context.HasMetadata(_metadata)) {
        return;
      }
      context.MarkSeen(_metadata);
    }

    internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
    {
      metadata["__qualifiedNameTS"] = "String:RowSelectorTemplateDetails";
      metadata["__packageNameWC"] = "String:grids";
      metadata["__isPlainObject"] = "Boolean";
      // RowID and Key below are untyped, matching their object properties.
      metadata["Index"] = "Number:double";
      metadata["RowID"] = "Unknown";
      metadata["Key"] = "Unknown";
      metadata["Selected"] = "Boolean";
    }
    public static void Register(TypeDescriptionContext context)
    {
      EnsureMetadata(context);
      context.RegisterDescriptionConstructor("WebRowSelectorTemplateDetails", () =>
      {
        return new WebRowSelectorTemplateDetailsDescription();
      });

      context.Register("WebRowSelectorTemplateDetails", _metadata);
    }
  }
}
