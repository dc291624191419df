/*
 * Holds the detail payload of a row drag-end event as a description object: a drag directive of
 * any type, the dragged row as a WebRowTypeDescription, and an animation flag. Each setter stores
 * the value and then calls MarkDirty with the property's own name, the same name used as a key in
 * the matching metadata table.
 */
using Infragistics.Controls.Description;
using System;
namespace Infragistics.Controls.Description
{
  [System.Runtime.CompilerServices.DontHideAttribute]
  [System.Runtime.CompilerServices.DontObfuscateAttribute]
  public class WebRowDragEndEventArgsDetailDescription : WebBaseEventArgsDetailDescription
  {
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    private static bool __marshalByValue = true;
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    private static string __marshalByValueAlias = "RowDragEndEventArgsDetail";
    private object _dragDirective;
    private WebRowTypeDescription _dragData;
    private bool _animation;
    /// <summary>
    /// Returns the string under which the metadata class registers this type's constructor and
    /// metadata, so changing one without the other breaks the pairing.
    /// </summary>
    public override string Type
    {
      get
      {
        return "WebRowDragEndEventArgsDetail";
      }
    }
    public WebRowDragEndEventArgsDetailDescription() : base()
    {
    }
    [System.Runtime.CompilerServices.ClientNameAttribute("dragDirective")]
    public object DragDirective
    {
      get
      {
        return this._dragDirective;
      }
      set
      {
        this._dragDirective = value;
        this.MarkDirty("DragDirective");
      }
    }
    [System.Runtime.CompilerServices.ClientNameAttribute("dragData")]
    public WebRowTypeDescription DragData
    {
      get
      {
        return this._dragData;
      }
      set
      {
        this._dragData = value;
        this.MarkDirty("DragData");
      }
    }
    [System.Runtime.CompilerServices.ClientNameAttribute("animation")]
    public bool Animation
    {
      get
      {
        return this._animation;
      }
      set
      {
        this._animation = value;
        this.MarkDirty("Animation");
      }
    }
  }
}
