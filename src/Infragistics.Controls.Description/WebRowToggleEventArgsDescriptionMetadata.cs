/*
 * Registers the row-toggle event-args description: a three-entry static table, built once, and a
 * constructor factory under WebRowToggleEventArgs. Unless the context already reports this table,
 * EnsureMetadata marks it seen and then registers the toggle detail type. This makes Register the
 * single entry point for both types.
 */
using Infragistics.Controls.Description;
using System;
using System.Collections.Generic;
namespace Infragistics.Controls.Description {
  public class WebRowToggleEventArgsDescriptionMetadata
  {
    private static System.Collections.Generic.Dictionary<string, string> _metadata;
    private static void EnsureMetadata(TypeDescriptionContext context)
    {
      if (_metadata == null) {
        _metadata = new System.Collections.Generic.Dictionary<string, string>();
        WebRowToggleEventArgsDescriptionMetadata.FillMetadata(_metadata);
      }
      if (context.HasMetadata(_metadata)) {
        return;
      }
      context.MarkSeen(_metadata);
      WebRowToggleEventArgsDetailDescriptionMetadata.Register(context);
    }

    internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
    {
      metadata["__qualifiedNameTS"] = "String:RowToggleEventArgs";
      metadata["__isPlainObject"] = "Boolean";
      metadata["Detail"] = "ExportedType:WebRowToggleEventArgsDetail";
    }
    public static void Register(TypeDescriptionContext context)
    {
      // Fills _metadata on first use, before context.Register reads it.
      EnsureMetadata(context);
      context.RegisterDescriptionConstructor("WebRowToggleEventArgs", () =>
      {
        return new WebRowToggleEventArgsDescription();
      });

      context.Register("WebRowToggleEventArgs", _metadata);
    }
  }
}
