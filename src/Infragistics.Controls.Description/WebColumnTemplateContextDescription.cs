using System;
using System.Runtime.CompilerServices;
using System.Xml.Schema;
using System.IO;using System.Windows.Documents;
namespace Infragistics.Controls.Description 
{
	using Infragistics.Controls.Grids;
	using Infragistics.Controls.Grids.Primitives;
	using System.Windows;

 
/// <summary>
/// Gets/sets the column's context info
/// </summary>
[DontHide()]
[DontObfuscate()]
public class WebColumnTemplateContextDescription : Description
{	
	/// <summary>
	/// Implicit and Column are separate properties of the same type; each keeps its own dirty mark.
	/// </summary>
	private WebColumnTypeDescription _implicit;
	private WebColumnTypeDescription _column;

	#region Type Information

	[DontObfuscate()]
	private static bool __marshalByValue = true;
	[DontObfuscate()]
	private static string __marshalByValueAlias = "ColumnTemplateContext";

	/// <summary>
	/// Gets the string representation of the control's description type.
	/// </summary>
	public virtual string Type
	{
		get
		{
			return "WebColumnTemplateContext";
		}
	}
	#endregion




	public WebColumnTemplateContextDescription()
	{
	}

	/// <summary>
	/// Gets/sets the context's implicit object
	/// </summary>
	[ClientName("implicit")]
	public WebColumnTypeDescription Implicit
	{
		get
		{
			return this._implicit;
		}
		set
		{
			this._implicit = value;
			// Implicit and Column are marked dirty independently, so each is sent only when it
			// changes.
			this.MarkDirty("Implicit");
		}
	}

	/// <summary>
	/// Gets/sets the context's column object
	/// </summary>
	[ClientName("column")]
	public WebColumnTypeDescription Column
	{
		get
		{
			return this._column;
		}
		set
		{
			this._column = value;
			this.MarkDirty("Column");
		}
	}
} 
} 
