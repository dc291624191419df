/*
 * Gives the row-selection detail's property table and constructor to a TypeDescriptionContext.
 * FillMetadata copies in the base detail entries and then adds this type's own. The static table
 * is built once, on the first EnsureMetadata call. No dependent type is registered, and none of
 * the property entries names an exported type.
 */
using Infragistics.Controls.Description;
using System;
using System.Collections.Generic;
namespace Infragistics.Controls.Description {
  public class WebRowSelectionEventArgsDetailDescriptionMetadata
  {
    private static System.Collections.Generic.Dictionary<string, string> _metadata;
    private static void EnsureMetadata(TypeDescriptionContext context)
    {
      if (_metadata == null) {
        _metadata = new System.Collections.Generic.Dictionary<string, string>();
        WebRowSelectionEventArgsDetailDescriptionMetadata.FillMetadata(_metadata);
      }
      if (context.HasMetadata(_metadata)) {
        return;
      }
      context.MarkSeen(_metadata);
    }

    internal static void FillMetadata(System.Collections.Generic.Dictionary<string, string> metadata)
    {
      WebBaseEventArgsDetailDescriptionMetadata.FillMetadata(metadata);
      metadata["__qualifiedNameTS"] = "String:RowSelectionEventArgsDetail";
      metadata["__packageNameWC"] = "String:grids";
      metadata["__isPlainObject"] = "Boolean";
      // The four Ref entries share one pattern and differ only in the names inside the
      // parentheses, each being the property name without its Ref suffix.
      metadata["OldSelectionRef"] = "(w:OldSelection,wf:OldSelection)DataRef:object";
      metadata["NewSelectionRef"] = "(w:NewSelection,wf:NewSelection)DataRef:object";
      metadata["AddedRef"] = "(w:Added,wf:Added)DataRef:object";
      metadata["RemovedRef"] = "(w:Removed,wf:Removed)DataRef:object";
    }
    public static void Register(TypeDescriptionContext context)
    {
      EnsureMetadata(context);
      context.RegisterDescriptionConstructor("WebRowSelectionEventArgsDetail", () =>
      {
        return new WebRowSelectionEventArgsDetailDescription();
      });

      context.Register("WebRowSelectionEventArgsDetail", _metadata);
    }
  }
}
