/*
 * Registers the row-selection event-args description and, through EnsureMetadata, the selection
 * detail type it points to. The static table is filled once, on the first call. Each later call
 * only asks the context whether it already has the table, and registers the detail type only when
 * it does not.
 */
using Infragistics.Controls.Description;
using System;
using System.Collections.Generic;
namespace Infragistics.Controls.Description {
  public class WebRowSelectionEventArgsDescriptionMetadata
  {
    private static System.Collections.Generic.Dictionary<string, string> _metadata;
    private static void EnsureMetadata(TypeDescriptionContext context)
    {
      if (_metadata == null) {
        _metadata = new System.Collections.Generic.Dictionary<string, string>();
        WebRowSelectionEventArgsDescriptionMetadata.FillMetadata(_metadata);
      }
      if (context.HasMetadata(_metadata)) {
        return;
      }
      context.MarkSeen(_metadata);
      WebRowSelectionEventArgsDetailDescriptionMetadata.Register(context);
    }

    internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
    {
      metadata["__qualifiedNameTS"] = "String:RowSelectionEventArgs";
      metadata["__isPlainObject"] = "Boolean";
      metadata["Detail"] = "ExportedType:WebRowSelectionEventArgsDetail";
    }
    public static void Register(TypeDescriptionContext context)
    {
      // Runs first so _metadata is filled before it is handed to context.Register.
      EnsureMetadata(context);
      context.RegisterDescriptionConstructor("WebRowSelectionEventArgs", () =>
      {
        return new WebRowSelectionEventArgsDescription();
      });

      context.Register("WebRowSelectionEventArgs", _metadata);
    }
  }
}
