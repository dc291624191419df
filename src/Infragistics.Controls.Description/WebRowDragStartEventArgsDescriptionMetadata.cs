/*
 * Registers the drag-start event-args description: a lazily built static table of three entries
 * and a constructor, both under the name WebRowDragStartEventArgs. Unlike the detail tables, it
 * takes no base entries. EnsureMetadata also registers the detail type's metadata, so one Register
 * call here brings the nested detail type and, through it, WebRowType into the context.
 */
using Infragistics.Controls.Description;
using System;
using System.Collections.Generic;
namespace Infragistics.Controls.Description {
  public class WebRowDragStartEventArgsDescriptionMetadata
  {
    private static System.Collections.Generic.Dictionary<string, string> _metadata;
    private static void EnsureMetadata(TypeDescriptionContext context)
    {
      if (_metadata == null) {
        _metadata = new System.Collections.Generic.Dictionary<string, string>();
        WebRowDragStartEventArgsDescriptionMetadata.FillMetadata(_metadata);
      }
      if (context.HasMetadata(_metadata)) {
        return;
      }
      context.MarkSeen(_metadata);
      WebRowDragStartEventArgsDetailDescriptionMetadata.Register(context);
    }

    internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
    {
      metadata["__qualifiedNameTS"] = "String:RowDragStartEventArgs";
      metadata["__isPlainObject"] = "Boolean";
      metadata["Detail"] = "ExportedType:WebRowDragStartEventArgsDetail";
    }
    public static void Register(TypeDescriptionContext context)
    {
      // Must precede context.Register, since _metadata stays null until EnsureMetadata fills it.
      EnsureMetadata(context);
      context.RegisterDescriptionConstructor("WebRowDragStartEventArgs", () =>
      {
        return new WebRowDragStartEventArgsDescription();
      });

      context.Register("WebRowDragStartEventArgs", _metadata);
    }
  }
}
