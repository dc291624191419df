/*
 * Registers the row-exporting event-args description: a static three-entry table, built on the
 * first EnsureMetadata call and kept for the process, plus a factory for new instances. Before
 * this type is registered, EnsureMetadata registers the exporting detail type unless the context
 * already reports this table, so callers need only call Register here.
 */
using Infragistics.Controls.Description;
using System;
using System.Collections.Generic;
namespace Infragistics.Controls.Description {
  public class WebRowExportingEventArgsDescriptionMetadata
  {
    private static System.Collections.Generic.Dictionary<string, string> _metadata;
    private static void EnsureMetadata(TypeDescriptionContext context)
    {
      if (_metadata == null) {
        _metadata = new System.Collections.Generic.Dictionary<string, string>();
        WebRowExportingEventArgsDescriptionMetadata.FillMetadata(_metadata);
      }
      if (context.HasMetadata(_metadata)) {
        return;
      }
      context.MarkSeen(_metadata);
      WebRowExportingEventArgsDetailDescriptionMetadata.Register(context);
    }

    internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
    {
      metadata["__qualifiedNameTS"] = "String:RowExportingEventArgs";
      metadata["__isPlainObject"] = "Boolean";
      metadata["Detail"] = "ExportedType:WebRowExportingEventArgsDetail";
    }
    public static void Register(TypeDescriptionContext context)
    {
      // Fills _metadata if needed, because context.Register below relies on it being non-null.
      EnsureMetadata(context);
      context.RegisterDescriptionConstructor("WebRowExportingEventArgs", () =>
      {
        return new WebRowExportingEventArgsDescription();
      });

      context.Register("WebRowExportingEventArgs", _metadata);
    }
  }
}
