/*
 * Provides the row-exporting detail's property table and constructor to a TypeDescriptionContext.
 * The table starts from the base detail entries, adds this type's own, and is built once in a
 * static field on first use. Unlike the drag details, EnsureMetadata registers no dependent type,
 * and no entry here names an exported type.
 */
using Infragistics.Controls.Description;
using System;
using System.Collections.Generic;
namespace Infragistics.Controls.Description {
  public class WebRowExportingEventArgsDetailDescriptionMetadata
  {
    private static System.Collections.Generic.Dictionary<string, string> _metadata;
    private static void EnsureMetadata(TypeDescriptionContext context)
    {
      if (_metadata == null) {
        _metadata = new System.Collections.Generic.Dictionary<string, string>();
        WebRowExportingEventArgsDetailDescriptionMetadata.FillMetadata(_metadata);
      }
      if (context.HasMetadata(_metadata)) {
        return;
      }
      context.MarkSeen(_metadata);
    }

    internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
    {
      WebBaseEventArgsDetailDescriptionMetadata.FillMetadata(metadata);
      metadata["__qualifiedNameTS"] = "String:RowExportingEventArgsDetail";
      metadata["__packageNameWC"] = "String:grids";
      metadata["__isPlainObject"] = "Boolean";
      metadata["RowData"] = "Unknown";
      // RowIndex is the only numeric entry, and it pairs with the double property.
      metadata["RowIndex"] = "Number:double";
      metadata["Cancel"] = "Boolean";
    }
    public static void Register(TypeDescriptionContext context)
    {
      EnsureMetadata(context);
      context.RegisterDescriptionConstructor("WebRowExportingEventArgsDetail", () =>
      {
        return new WebRowExportingEventArgsDetailDescription();
      });

      context.Register("WebRowExportingEventArgsDetail", _metadata);
    }
  }
}
