/*
 * Supplies the row-toggle detail's property table and constructor to a TypeDescriptionContext. The
 * static table is built on the first EnsureMetadata call from the base detail entries followed by
 * this type's own, and is reused afterwards. No dependent type is registered: RowID is untyped and
 * the two flags are booleans.
 */
using Infragistics.Controls.Description;
using System;
using System.Collections.Generic;
namespace Infragistics.Controls.Description {
  public class WebRowToggleEventArgsDetailDescriptionMetadata
  {
    private static System.Collections.Generic.Dictionary<string, string> _metadata;
    private static void EnsureMetadata(TypeDescriptionContext context)
    {
      if (_metadata == null) {
        _metadata = new System.Collections.Generic.Dictionary<string, string>();
        WebRowToggleEventArgsDetailDescriptionMetadata.FillMetadata(_metadata);
      }
      if (context.HasMetadata(_metadata)) {
        return;
      }
      context.MarkSeen(_metadata);
    }

    internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
    {
      // Called first so the row-toggle assignments below replace any base value stored under the
      // same key.
      WebBaseEventArgsDetailDescriptionMetadata.FillMetadata(metadata);
      metadata["__qualifiedNameTS"] = "String:RowToggleEventArgsDetail";
      metadata["__packageNameWC"] = "String:grids";
      metadata["__isPlainObject"] = "Boolean";
      metadata["RowID"] = "Unknown";
      metadata["Expanded"] = "Boolean";
      metadata["Cancel"] = "Boolean";
    }
    public static void Register(TypeDescriptionContext context)
    {
      EnsureMetadata(context);
      context.RegisterDescriptionConstructor("WebRowToggleEventArgsDetail", () =>
      {
        return new WebRowToggleEventArgsDetailDescription();
      });

      context.Register("WebRowToggleEventArgsDetail", _metadata);
    }
  }
}
