/*
 * Registers the row-selector template context with a TypeDescriptionContext: a static table built
 * on first use and a factory, both under WebRowSelectorTemplateContext. Unlike the event-args
 * wrappers, it includes a package entry. EnsureMetadata registers the template details type after
 * marking this table seen, so one Register call here covers both types.
 */
using Infragistics.Controls.Description;
using System;
using System.Collections.Generic;
namespace Infragistics.Controls.Description {
  public class WebRowSelectorTemplateContextDescriptionMetadata
  {
    private static System.Collections.Generic.Dictionary<string, string> _metadata;
    private static void EnsureMetadata(TypeDescriptionContext context)
    {
      if (_metadata == null) {
        _metadata = new System.Collections.Generic.Dictionary<string, string>();
        WebRowSelectorTemplateContextDescriptionMetadata.FillMetadata(_metadata);
      }
      if (context.HasMetadata(_metadata)) {
        return;
      }
      context.MarkSeen(_metadata);
      WebRowSelectorTemplateDetailsDescriptionMetadata.Register(context);
    }

    internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
    {
      metadata["__qualifiedNameTS"] = "String:RowSelectorTemplateContext";
      metadata["__packageNameWC"] = "String:grids";
      metadata["__isPlainObject"] = "Boolean";
      metadata["Implicit"] = "ExportedType:WebRowSelectorTemplateDetails";
    }
    public static void Register(TypeDescriptionContext context)
    {
      // Needed before context.Register, which takes _metadata and would otherwise get null on the
      // first call.
      EnsureMetadata(context);
      context.RegisterDescriptionConstructor("WebRowSelectorTemplateContext", () =>
      {
        return new WebRowSelectorTemplateContextDescription();
      });

      context.Register("WebRowSelectorTemplateContext", _metadata);
    }
  }
}
