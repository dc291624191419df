/*
 * Supplies the drag-start detail's property table and factory to a TypeDescriptionContext. The
 * static table is filled on the first EnsureMetadata call and reused afterwards, so later calls
 * only check the context. When the context does not already report the table, the table is marked
 * seen and then WebRowType's metadata is registered, because DragData names that type.
 */
using Infragistics.Controls.Description;
using System;
using System.Collections.Generic;
namespace Infragistics.Controls.Description {
  public class WebRowDragStartEventArgsDetailDescriptionMetadata
  {
    private static System.Collections.Generic.Dictionary<string, string> _metadata;
    private static void EnsureMetadata(TypeDescriptionContext context)
    {
      if (_metadata == null) {
        _metadata = new System.Collections.Generic.Dictionary<string, string>();
        WebRowDragStartEventArgsDetailDescriptionMetadata.FillMetadata(_metadata);
      }
      if (context.HasMetadata(_metadata)) {
        return;
      }
      context.MarkSeen(_metadata);
      WebRowTypeDescriptionMetadata.Register(context);
    }

    internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
    {
      // Base entries are written first, and the keys set after them win on any overlap, since the
      // dictionary indexer replaces existing values.
      WebBaseEventArgsDetailDescriptionMetadata.FillMetadata(metadata);
      metadata["__qualifiedNameTS"] = "String:RowDragStartEventArgsDetail";
      metadata["__packageNameWC"] = "String:grids";
      metadata["__isPlainObject"] = "Boolean";
      metadata["DragDirective"] = "Unknown";
      metadata["DragData"] = "ExportedType:WebRowType";
    }
    public static void Register(TypeDescriptionContext context)
    {
      EnsureMetadata(context);
      context.RegisterDescriptionConstructor("WebRowDragStartEventArgsDetail", () =>
      {
        return new WebRowDragStartEventArgsDetailDescription();
      });

      context.Register("WebRowDragStartEventArgsDetail", _metadata);
    }
  }
}
