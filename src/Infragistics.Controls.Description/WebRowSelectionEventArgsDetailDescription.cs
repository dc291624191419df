/*
 * Describes the detail of a row-selection event through four string references: the old and new
 * selections and the rows added and removed. The properties hold reference strings, not the row
 * data itself, and their metadata entries are of a DataRef kind. Each setter stores the string and
 * calls MarkDirty with the property name, which matches the key in the metadata table.
 */
using Infragistics.Controls.Description;
using System;
namespace Infragistics.Controls.Description
{
  [System.Runtime.CompilerServices.DontHideAttribute]
  [System.Runtime.CompilerServices.DontObfuscateAttribute]
  public class WebRowSelectionEventArgsDetailDescription : WebBaseEventArgsDetailDescription
  {
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    private static bool __marshalByValue = true;
    [System.Runtime.CompilerServices.DontObfuscateAttribute]
    private static string __marshalByValueAlias = "RowSelectionEventArgsDetail";
    /// <summary>
    /// All four fields start null and are set independently, and no check ties them together.
    /// </summary>
    private string _oldSelectionRef;
    private string _newSelectionRef;
    private string _addedRef;
    private string _removedRef;
    /// <summary>
    /// Must equal the name under which the metadata class registers the constructor.
    /// </summary>
    public override string Type
    {
      get
      {
        return "WebRowSelectionEventArgsDetail";
      }
    }
    public WebRowSelectionEventArgsDetailDescription() : base()
    {
    }
    [System.Runtime.CompilerServices.ClientNameAttribute("oldSelectionRef")]
    public string OldSelectionRef
    {
      get
      {
        return this._oldSelectionRef;
      }
      set
      {
        this._oldSelectionRef = value;
        this.MarkDirty("OldSelectionRef");
      }
    }
    [System.Runtime.CompilerServices.ClientNameAttribute("newSelectionRef")]
    public string NewSelectionRef
    {
      get
      {
        return this._newSelectionRef;
      }
      set
      {
        this._newSelectionRef = value;
        this.MarkDirty("NewSelectionRef");
      }
    }
    [System.Runtime.CompilerServices.ClientNameAttribute("addedRef")]
    public string AddedRef
    {
      get
      {
        return this._addedRef;
      }
      set
      {
        this._addedRef = value;
        this.MarkDirty("AddedRef");
      }
    }
    [System.Runtime.CompilerServices.ClientNameAttribute("removedRef")]
    public string RemovedRef
    {
      get
      {
        return this._removedRef;
      }
      set
      {
        this._removedRef = value;
        this.MarkDirty("RemovedRef");
      }
    }
  }
}
