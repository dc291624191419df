/*
 * Carries the detail of a row drag-start event: a drag directive of any type and the dragged row
 * as a WebRowTypeDescription. It matches the drag-end detail without the Animation flag. Each
 * setter stores the value and passes its property name to MarkDirty, which matches a key in the
 * metadata table.
 */
using Infragistics.Controls.Description;
using System;
namespace Infragistics.Controls.Description
{
  [System.Runtime.CompilerServices.DontHideAttribute]
  [System.Runtime.CompilerServices.DontObfuscateAttribute]
  public class WebRowDragStartEventArgsDetailDescription : WebBaseEventArgsDetailDescription
  {
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    private static bool __marshalByValue = true;
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    private static string __marshalByValueAlias = "RowDragStartEventArgsDetail";
    private object _dragDirective;
    private WebRowTypeDescription _dragData;
    /// <summary>
    /// This is the same string as the registration name in the metadata class, so the two must
    /// change together.
    /// </summary>
    public override string Type
    {
      get
      {
        return "WebRowDragStartEventArgsDetail";
      }
    }
    public WebRowDragStartEventArgsDetailDescription() : base()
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
  }
}
