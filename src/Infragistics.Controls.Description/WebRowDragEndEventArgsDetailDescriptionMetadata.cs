/*
 * Builds, once per process, a name-to-type-string table for the drag-end detail description and
 * registers it with a TypeDescriptionContext, along with a factory for new instances. Register
 * calls EnsureMetadata first, which fills the shared static table on first use. Unless the context
 * already reports this table, EnsureMetadata then registers the WebRowType metadata that DragData
 * refers to.
 */
using Infragistics.Controls.Description;
using System;
using System.Collections.Generic;
namespace Infragistics.Controls.Description {
  public class WebRowDragEndEventArgsDetailDescriptionMetadata
  {
    private static System.Collections.Generic.Dictionary<string, string> _metadata;
    private static void EnsureMetadata(TypeDescriptionContext context)
    {
      if (_metadata == null) {
        _metadata = new System.Collections.Generic.Dictionary<string, string>();
        WebRowDragEndEventArgsDetailDescriptionMetadata.FillMetadata(_metadata);
      }
      if (context.HasMetadata(_metadata)) {
        return;
      }
      context.MarkSeen(_metadata);
      WebRowTypeDescriptionMetadata.Register(context);
    }

    internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
    {
      // Base entries go in first, so the assignments below overwrite any key they share with the
      // base set.
      WebBaseEventArgsDetailDescriptionMetadata.FillMetadata(metadata);
      metadata["__qualifiedNameTS"] = "String:RowDragEndEventArgsDetail";
      metadata["__packageNameWC"] = "String:grids";
      metadata["__isPlainObject"] = "Boolean";
      metadata["DragDirective"] = "Unknown";
      metadata["DragData"] = "ExportedType:WebRowType";
      metadata["Animation"] = "Boolean";
    }
    public static void Register(TypeDescriptionContext context)
    {
      EnsureMetadata(context);
      context.RegisterDescriptionConstructor("WebRowDragEndEventArgsDetail", () =>
      {
        return new WebRowDragEndEventArgsDetailDescription();
      });

      context.Register("WebRowDragEndEventArgsDetail", _metadata);
    }
  }
}
