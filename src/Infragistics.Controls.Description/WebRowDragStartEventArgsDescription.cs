/*
 * Wraps a row drag-start detail description as the Detail property of an event-args description.
 * The setter stores the reference and calls MarkDirty with "Detail", the key its metadata class
 * uses.
 */
using Infragistics.Controls.Description;
using System;
namespace Infragistics.Controls.Description
{
  [System.Runtime.CompilerServices.DontHideAttribute]
  [System.Runtime.CompilerServices.DontObfuscateAttribute]
  public class WebRowDragStartEventArgsDescription : Description
  {
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    private static bool __marshalByValue = true;
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    private static string __marshalByValueAlias = "RowDragStartEventArgs";
    private WebRowDragStartEventArgsDetailDescription _detail;
    /// <summary>
    /// Virtual here, unlike the override in the detail classes, and its value matches the name
    /// passed to RegisterDescriptionConstructor and Register.
    /// </summary>
    public virtual string Type
    {
      get
      {
        return "WebRowDragStartEventArgs";
      }
    }
    public WebRowDragStartEventArgsDescription() : base()
    {
    }
    [System.Runtime.CompilerServices.ClientNameAttribute("detail")]
    public WebRowDragStartEventArgsDetailDescription Detail
    {
      get
      {
        return this._detail;
      }
      set
      {
        this._detail = value;
        this.MarkDirty("Detail");
      }
    }
  }
}
