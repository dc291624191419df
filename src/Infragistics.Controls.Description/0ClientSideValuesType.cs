/*
 * Describes the web form, form-data, for-of and grid component types to a TypeDescriptionContext.
 * Each description class holds client-facing property values, and each setter calls MarkDirty with
 * the C# property name. Each paired Metadata class builds one static dictionary per process of
 * property-name to type-string entries. Its Register first runs EnsureMetadata, which registers
 * the types this one refers to. It then registers a constructor factory and that dictionary under
 * the same key the description's Type property returns. The module class is the entry point for
 * the form type, and registering the grid pulls in its own dependency chain.
 */
namespace Infragistics.Controls.Description {
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xaml;
using Infragistics.Shared;
using Infragistics.Controls;
using System.Runtime.CompilerServices;

/// <summary>
/// Registers the "WebForm" description with a context, together with the two event-argument
/// descriptions it depends on.
/// </summary>
public class WebFormDescriptionMetadata
{
#region Registration

    /// <summary>
    /// Shared by every Register call in the process. It is built once on first use and then handed
    /// to each context, so the same dictionary instance is what HasMetadata and MarkSeen compare.
    /// </summary>
    private static Dictionary<string, string> _metadata;

    /// <summary>
    /// Lazily fills the shared dictionary, then registers dependencies at most once per context.
    /// Even when this returns early, Register still re-registers this type's constructor and
    /// metadata; only the nested Register calls are skipped.
    /// </summary>
    private static void EnsureMetadata(TypeDescriptionContext context)
    {
        if (_metadata == null)
        {
            _metadata = new Dictionary<string, string>();
            FillMetadata(_metadata);
        }
        // If the context reports this dictionary as already seen, the dependent registrations
        // below have been done for this context and are skipped.
        if (context.HasMetadata(_metadata))
        {
            return;
        }
        // Marking comes before the nested Register calls. If a dependency chain leads back to this
        // type, it stops at the check above instead of recursing again.
        context.MarkSeen(_metadata);
        
        // Each dependency goes through its own public Register, so its own guard, constructor and
        // metadata registration all run.
        WebFormDataEventArgsDescriptionMetadata.Register(context);
        VoidEventArgsDescriptionMetadata.Register(context);
    }
    /// <summary>
    /// Keys are property names, or type-level entries starting with two underscores. Values are
    /// type strings: "Boolean" marks a flag, and EventRef entries name the client event after the
    /// double colon.
    /// </summary>
    internal static void FillMetadata(Dictionary<string, string> metadata)
    {
        metadata[@"__qualifiedNameTS"] = @"String:Form";
        metadata[@"__tagNameWC"] = @"String:igc-form";
        metadata[@"Novalidate"] = @"Boolean";
        metadata[@"SubmitRef"] = @"EventRef::submit";
        metadata[@"ResetRef"] = @"EventRef::reset";
    }
    /// <summary>
    /// Registers the shared metadata and the constructor under "WebForm". The key must match the
    /// string that WebFormDescription.Type returns.
    /// </summary>
    public static void Register(TypeDescriptionContext context)
    {
        EnsureMetadata(context);
        context.RegisterDescriptionConstructor("WebForm", () => {
            return new WebFormDescription();
        });
        context.Register("WebForm", _metadata);
    }
#endregion
}

/// <summary>
/// Holds the keys and values of form data as two object arrays, each serialized under its
/// ClientName.
/// </summary>
[DontObfuscate]
[DontHide]
public class WebFormDataDescription : Description
{

    public WebFormDataDescription()
    {
    }
    
    /// <summary>
    /// Returns the same key that WebFormDataDescriptionMetadata registers this class under.
    /// </summary>
    public virtual string Type
    {
        get
        {
            return "WebFormData";
        }
    }

    [DontObfuscate]
    private static bool __marshalByValue = true;

    /// <summary>
    /// The alias equals the name after "String:" in this type's __qualifiedNameTS metadata entry.
    /// </summary>
    [DontObfuscate]
    private static string __marshalByValueAlias = "FormData";
    /// <summary>
    /// Keys and Values are independent arrays, and nothing here keeps their lengths equal. Either
    /// can be null.
    /// </summary>
    object[] _keys;
    [ClientName("keys")]
    public object[] Keys
    {
        get
        {
            return _keys;
        }
        set
        {
            _keys = value;
            // MarkDirty receives the C# property name "Keys", which is also the metadata key, not
            // the client name "keys".
            MarkDirty("Keys");
        }
    }
    object[] _values;
    [ClientName("values")]
    public object[] Values
    {
        get
        {
            return _values;
        }
        set
        {
            _values = value;
            MarkDirty("Values");
        }
    }

}

/// <summary>
/// Describes FormData as two object arrays. Its element type is object, so EnsureMetadata has no
/// dependent types to register after marking.
/// </summary>
public class WebFormDataDescriptionMetadata
{
#region Registration

    private static Dictionary<string, string> _metadata;

    private static void EnsureMetadata(TypeDescriptionContext context)
    {
        if (_metadata == null)
        {
            _metadata = new Dictionary<string, string>();
            FillMetadata(_metadata);
        }
        if (context.HasMetadata(_metadata))
        {
            return;
        }
        context.MarkSeen(_metadata);
        
    }
    internal static void FillMetadata(Dictionary<string, string> metadata)
    {
        metadata[@"__qualifiedNameTS"] = @"String:FormData";
        // "Array:object" is the type string for both object[] properties.
        metadata[@"Keys"] = @"Array:object";
        metadata[@"Values"] = @"Array:object";
    }
    public static void Register(TypeDescriptionContext context)
    {
        EnsureMetadata(context);
        context.RegisterDescriptionConstructor("WebFormData", () => {
            return new WebFormDataDescription();
        });
        context.Register("WebFormData", _metadata);
    }
#endregion
}

/// <summary>
/// Event arguments whose Detail carries a form-data description. Form events reach this type
/// through WebFormDescriptionMetadata.
/// </summary>
[DontObfuscate]
[DontHide]
public class WebFormDataEventArgsDescription : Description
{

    public WebFormDataEventArgsDescription()
    {
    }
    
    public virtual string Type
    {
        get
        {
            return "WebFormDataEventArgs";
        }
    }

    /// <summary>
    /// May stay null. The setter stores the reference as given and marks "Detail" dirty.
    /// </summary>
    WebFormDataDescription _detail;
    [ClientName("detail")]
    public WebFormDataDescription Detail
    {
        get
        {
            return _detail;
        }
        set
        {
            _detail = value;
            MarkDirty("Detail");
        }
    }

}

/// <summary>
/// Example trace for a fresh context. Register builds the two-entry dictionary and marks it seen.
/// It then calls WebFormDataDescriptionMetadata.Register, which registers "WebFormData". Only after
/// that is "WebFormDataEventArgs" registered. A second call on the same context skips the nested
/// call.
/// </summary>
public class WebFormDataEventArgsDescriptionMetadata
{
#region Registration

    private static Dictionary<string, string> _metadata;

    private static void EnsureMetadata(TypeDescriptionContext context)
    {
        if (_metadata == null)
        {
            _metadata = new Dictionary<string, string>();
            FillMetadata(_metadata);
        }
        if (context.HasMetadata(_metadata))
        {
            return;
        }
        context.MarkSeen(_metadata);
        
        WebFormDataDescriptionMetadata.Register(context);
    }
    internal static void FillMetadata(Dictionary<string, string> metadata)
    {
        metadata[@"__qualifiedNameTS"] = @"String:FormDataEventArgs";
        // "ExportedType:" names another registration key. The matching Register call sits in
        // EnsureMetadata above, so the referenced type is known to the context before this one.
        metadata[@"Detail"] = @"ExportedType:WebFormData";
    }
    public static void Register(TypeDescriptionContext context)
    {
        EnsureMetadata(context);
        context.RegisterDescriptionConstructor("WebFormDataEventArgs", () => {
            return new WebFormDataEventArgsDescription();
        });
        context.Register("WebFormDataEventArgs", _metadata);
    }
#endregion
}

/// <summary>
/// Entry point for the form module. It registers only the form description; the form in turn
/// registers its event-argument dependencies.
/// </summary>
[DontObfuscate]
public class WebFormDescriptionModule
{
#region Registration
    public static void Register(TypeDescriptionContext context)
    {     
        WebFormDescriptionMetadata.Register(context);
    }
#endregion
}

/// <summary>
/// Event arguments for a for-of data change. The payload sits in Detail.
/// </summary>
[DontObfuscate]
[DontHide]
public class WebForOfDataChangingEventArgsDescription : Description
{

    public WebForOfDataChangingEventArgsDescription()
    {
    }
    
    public virtual string Type
    {
        get
        {
            return "WebForOfDataChangingEventArgs";
        }
    }

    [DontObfuscate]
    private static bool __marshalByValue = true;

    [DontObfuscate]
    private static string __marshalByValueAlias = "ForOfDataChangingEventArgs";
    /// <summary>
    /// Holds a detail description that is registered through this type's EnsureMetadata.
    /// </summary>
    WebForOfDataChangingEventArgsDetailDescription _detail;
    [ClientName("detail")]
    public WebForOfDataChangingEventArgsDetailDescription Detail
    {
        get
        {
            return _detail;
        }
        set
        {
            _detail = value;
            MarkDirty("Detail");
        }
    }

}

/// <summary>
/// Registers the for-of data-changing event arguments, and first its detail type.
/// </summary>
public class WebForOfDataChangingEventArgsDescriptionMetadata
{
#region Registration

    private static Dictionary<string, string> _metadata;

    private static void EnsureMetadata(TypeDescriptionContext context)
    {
        if (_metadata == null)
        {
            _metadata = new Dictionary<string, string>();
            FillMetadata(_metadata);
        }
        if (context.HasMetadata(_metadata))
        {
            return;
        }
        context.MarkSeen(_metadata);
        
        WebForOfDataChangingEventArgsDetailDescriptionMetadata.Register(context);
    }
    internal static void FillMetadata(Dictionary<string, string> metadata)
    {
        metadata[@"__qualifiedNameTS"] = @"String:ForOfDataChangingEventArgs";
        // The "__isPlainObject" entry appears in the metadata of most, but not all, of the
        // description types here that declare the __marshalByValue fields.
        metadata[@"__isPlainObject"] = @"Boolean";
        metadata[@"Detail"] = @"ExportedType:WebForOfDataChangingEventArgsDetail";
    }
    public static void Register(TypeDescriptionContext context)
    {
        EnsureMetadata(context);
        context.RegisterDescriptionConstructor("WebForOfDataChangingEventArgs", () => {
            return new WebForOfDataChangingEventArgsDescription();
        });
        context.Register("WebForOfDataChangingEventArgs", _metadata);
    }
#endregion
}

/// <summary>
/// Adds ContainerSize to the base event-argument detail. Its Type overrides the base, so this class
/// registers under its own key.
/// </summary>
[DontObfuscate]
[DontHide]
public class WebForOfDataChangingEventArgsDetailDescription : WebBaseEventArgsDetailDescription
{

    public WebForOfDataChangingEventArgsDetailDescription()
    {
    }
    
    public override string Type
    {
        get
        {
            return "WebForOfDataChangingEventArgsDetail";
        }
    }

    [DontObfuscate]
    private static bool __marshalByValue = true;

    [DontObfuscate]
    private static string __marshalByValueAlias = "ForOfDataChangingEventArgsDetail";
    /// <summary>
    /// Stored as a double to match the "Number:double" metadata entry. It defaults to 0 until set.
    /// </summary>
    double _containerSize;
    [ClientName("containerSize")]
    public double ContainerSize
    {
        get
        {
            return _containerSize;
        }
        set
        {
            _containerSize = value;
            MarkDirty("ContainerSize");
        }
    }

}

public class WebForOfDataChangingEventArgsDetailDescriptionMetadata
{
#region Registration

    private static Dictionary<string, string> _metadata;

    private static void EnsureMetadata(TypeDescriptionContext context)
    {
        if (_metadata == null)
        {
            _metadata = new Dictionary<string, string>();
            FillMetadata(_metadata);
        }
        if (context.HasMetadata(_metadata))
        {
            return;
        }
        context.MarkSeen(_metadata);
        
    }
    /// <summary>
    /// The base entries are copied first, and the lines after them use the dictionary indexer. Any
    /// value the base wrote for the same key, such as __qualifiedNameTS, is replaced by this type's
    /// value.
    /// </summary>
    internal static void FillMetadata(Dictionary<string, string> metadata)
    {
        WebBaseEventArgsDetailDescriptionMetadata.FillMetadata(metadata);
        metadata[@"__qualifiedNameTS"] = @"String:ForOfDataChangingEventArgsDetail";
        // Marks this type as belonging to the "grids" package, like the other for-of types and the
        // grid.
        metadata[@"__packageNameWC"] = @"String:grids";
        metadata[@"__isPlainObject"] = @"Boolean";
        metadata[@"ContainerSize"] = @"Number:double";
    }
    public static void Register(TypeDescriptionContext context)
    {
        EnsureMetadata(context);
        context.RegisterDescriptionConstructor("WebForOfDataChangingEventArgsDetail", () => {
            return new WebForOfDataChangingEventArgsDetailDescription();
        });
        context.Register("WebForOfDataChangingEventArgsDetail", _metadata);
    }
#endregion
}

/// <summary>
/// For-of state built on the event-args base rather than the detail base. Apart from that it
/// carries the same StartIndex and ChunkSize as WebForOfStateDetailDescription.
/// </summary>
[DontObfuscate]
[DontHide]
public class WebForOfStateDescription : WebBaseEventArgsDescription
{

    public WebForOfStateDescription()
    {
    }
    
    public override string Type
    {
        get
        {
            return "WebForOfState";
        }
    }

    [DontObfuscate]
    private static bool __marshalByValue = true;

    [DontObfuscate]
    private static string __marshalByValueAlias = "ForOfState";
    /// <summary>
    /// Both StartIndex and ChunkSize are plain doubles. The setters store any value, including
    /// negatives or fractions, without range checks.
    /// </summary>
    double _startIndex;
    [ClientName("startIndex")]
    public double StartIndex
    {
        get
        {
            return _startIndex;
        }
        set
        {
            _startIndex = value;
            MarkDirty("StartIndex");
        }
    }
    double _chunkSize;
    [ClientName("chunkSize")]
    public double ChunkSize
    {
        get
        {
            return _chunkSize;
        }
        set
        {
            _chunkSize = value;
            MarkDirty("ChunkSize");
        }
    }

}

public class WebForOfStateDescriptionMetadata
{
#region Registration

    private static Dictionary<string, string> _metadata;

    private static void EnsureMetadata(TypeDescriptionContext context)
    {
        if (_metadata == null)
        {
            _metadata = new Dictionary<string, string>();
            FillMetadata(_metadata);
        }
        if (context.HasMetadata(_metadata))
        {
            return;
        }
        context.MarkSeen(_metadata);
        
    }
    internal static void FillMetadata(Dictionary<string, string> metadata)
    {
        // Starts from the event-args base entries, then overrides or adds the ForOfState-specific
        // keys.
        WebBaseEventArgsDescriptionMetadata.FillMetadata(metadata);
        metadata[@"__qualifiedNameTS"] = @"String:ForOfState";
        metadata[@"__packageNameWC"] = @"String:grids";
        metadata[@"__isPlainObject"] = @"Boolean";
        metadata[@"StartIndex"] = @"Number:double";
        metadata[@"ChunkSize"] = @"Number:double";
    }
    public static void Register(TypeDescriptionContext context)
    {
        EnsureMetadata(context);
        context.RegisterDescriptionConstructor("WebForOfState", () => {
            return new WebForOfStateDescription();
        });
        context.Register("WebForOfState", _metadata);
    }
#endregion
}

/// <summary>
/// Detail payload for for-of state events. It is referenced by
/// WebForOfStateEventArgsDescription.Detail.
/// </summary>
[DontObfuscate]
[DontHide]
public class WebForOfStateDetailDescription : WebBaseEventArgsDetailDescription
{

    public WebForOfStateDetailDescription()
    {
    }
    
    public override string Type
    {
        get
        {
            return "WebForOfStateDetail";
        }
    }

    [DontObfuscate]
    private static bool __marshalByValue = true;

    [DontObfuscate]
    private static string __marshalByValueAlias = "ForOfStateDetail";
    double _startIndex;
    [ClientName("startIndex")]
    public double StartIndex
    {
        get
        {
            return _startIndex;
        }
        set
        {
            _startIndex = value;
            MarkDirty("StartIndex");
        }
    }
    double _chunkSize;
    [ClientName("chunkSize")]
    public double ChunkSize
    {
        get
        {
            return _chunkSize;
        }
        set
        {
            _chunkSize = value;
            MarkDirty("ChunkSize");
        }
    }

}

/// <summary>
/// Registers the for-of state detail. It declares only numbers, so it has no dependencies.
/// </summary>
public class WebForOfStateDetailDescriptionMetadata
{
#region Registration

    private static Dictionary<string, string> _metadata;

    private static void EnsureMetadata(TypeDescriptionContext context)
    {
        if (_metadata == null)
        {
            _metadata = new Dictionary<string, string>();
            FillMetadata(_metadata);
        }
        if (context.HasMetadata(_metadata))
        {
            return;
        }
        context.MarkSeen(_metadata);
        
    }
    internal static void FillMetadata(Dictionary<string, string> metadata)
    {
        // As in the other derived metadata, the base call must come first so that the
        // type-specific keys below win.
        WebBaseEventArgsDetailDescriptionMetadata.FillMetadata(metadata);
        metadata[@"__qualifiedNameTS"] = @"String:ForOfStateDetail";
        metadata[@"__packageNameWC"] = @"String:grids";
        metadata[@"__isPlainObject"] = @"Boolean";
        metadata[@"StartIndex"] = @"Number:double";
        metadata[@"ChunkSize"] = @"Number:double";
    }
    public static void Register(TypeDescriptionContext context)
    {
        EnsureMetadata(context);
        context.RegisterDescriptionConstructor("WebForOfStateDetail", () => {
            return new WebForOfStateDetailDescription();
        });
        context.Register("WebForOfStateDetail", _metadata);
    }
#endregion
}

/// <summary>
/// Wraps a for-of state detail as event arguments. The grid registers this type among its
/// dependencies.
/// </summary>
[DontObfuscate]
[DontHide]
public class WebForOfStateEventArgsDescription : Description
{

    public WebForOfStateEventArgsDescription()
    {
    }
    
    public virtual string Type
    {
        get
        {
            return "WebForOfStateEventArgs";
        }
    }

    [DontObfuscate]
    private static bool __marshalByValue = true;

    [DontObfuscate]
    private static string __marshalByValueAlias = "ForOfStateEventArgs";
    /// <summary>
    /// Typed as the detail description, and registered under the "WebForOfStateDetail" key that the
    /// metadata's ExportedType entry names.
    /// </summary>
    WebForOfStateDetailDescription _detail;
    [ClientName("detail")]
    public WebForOfStateDetailDescription Detail
    {
        get
        {
            return _detail;
        }
        set
        {
            _detail = value;
            MarkDirty("Detail");
        }
    }

}

public class WebForOfStateEventArgsDescriptionMetadata
{
#region Registration

    private static Dictionary<string, string> _metadata;

    private static void EnsureMetadata(TypeDescriptionContext context)
    {
        if (_metadata == null)
        {
            _metadata = new Dictionary<string, string>();
            FillMetadata(_metadata);
        }
        if (context.HasMetadata(_metadata))
        {
            return;
        }
        context.MarkSeen(_metadata);
        
        // Registers the detail type only after this dictionary is marked, matching the order used
        // throughout the file.
        WebForOfStateDetailDescriptionMetadata.Register(context);
    }
    internal static void FillMetadata(Dictionary<string, string> metadata)
    {
        metadata[@"__qualifiedNameTS"] = @"String:ForOfStateEventArgs";
        metadata[@"Detail"] = @"ExportedType:WebForOfStateDetail";
    }
    public static void Register(TypeDescriptionContext context)
    {
        EnsureMetadata(context);
        context.RegisterDescriptionConstructor("WebForOfStateEventArgs", () => {
            return new WebForOfStateEventArgsDescription();
        });
        context.Register("WebForOfStateEventArgs", _metadata);
    }
#endregion
}

/// <summary>
/// Grid description. On top of the base directive's properties it adds grouping, drop-area,
/// template, data and event-reference properties, each marked dirty by name.
/// </summary>
[DontObfuscate]
[DontHide]
public class WebGridDescription : WebGridBaseDirectiveDescription
{

    public WebGridDescription()
    {
    }
    
    public override string Type
    {
        get
        {
            return "WebGrid";
        }
    }

    bool _groupsExpanded;
    [ClientName("groupsExpanded")]
    public bool GroupsExpanded
    {
        get
        {
            return _groupsExpanded;
        }
        set
        {
            _groupsExpanded = value;
            MarkDirty("GroupsExpanded");
        }
    }
    string _dropAreaTemplateRef;
    [ClientName("dropAreaTemplateRef")]
    public string DropAreaTemplateRef
    {
        get
        {
            return _dropAreaTemplateRef;
        }
        set
        {
            _dropAreaTemplateRef = value;
            MarkDirty("DropAreaTemplateRef");
        }
    }
    string _id;
    [ClientName("id")]
    public string Id
    {
        get
        {
            return _id;
        }
        set
        {
            _id = value;
            MarkDirty("Id");
        }
    }
    /// <summary>
    /// Arrays of other description types. Their element types are registered by
    /// WebGridDescriptionMetadata.EnsureMetadata, so the context knows them before the grid's
    /// metadata refers to them.
    /// </summary>
    WebGroupByRecordDescription[] _groupsRecords;
    [ClientName("groupsRecords")]
    public WebGroupByRecordDescription[] GroupsRecords
    {
        get
        {
            return _groupsRecords;
        }
        set
        {
            _groupsRecords = value;
            MarkDirty("GroupsRecords");
        }
    }
    string _dataRef;
    [ClientName("dataRef")]
    public string DataRef
    {
        get
        {
            return _dataRef;
        }
        set
        {
            _dataRef = value;
            MarkDirty("DataRef");
        }
    }
    /// <summary>
    /// Typed as object and registered as "Unknown" in the metadata, so any value can be stored.
    /// </summary>
    object _filteredData;
    [ClientName("filteredData")]
    public object FilteredData
    {
        get
        {
            return _filteredData;
        }
        set
        {
            _filteredData = value;
            MarkDirty("FilteredData");
        }
    }
    /// <summary>
    /// Counts are doubles throughout, matching "Number:double".
    /// </summary>
    double _totalItemCount;
    [ClientName("totalItemCount")]
    public double TotalItemCount
    {
        get
        {
            return _totalItemCount;
        }
        set
        {
            _totalItemCount = value;
            MarkDirty("TotalItemCount");
        }
    }
    WebGroupingExpressionDescription[] _groupingExpressions;
    [ClientName("groupingExpressions")]
    public WebGroupingExpressionDescription[] GroupingExpressions
    {
        get
        {
            return _groupingExpressions;
        }
        set
        {
            _groupingExpressions = value;
            MarkDirty("GroupingExpressions");
        }
    }
    WebGroupByExpandStateDescription[] _groupingExpansionState;
    [ClientName("groupingExpansionState")]
    public WebGroupByExpandStateDescription[] GroupingExpansionState
    {
        get
        {
            return _groupingExpansionState;
        }
        set
        {
            _groupingExpansionState = value;
            MarkDirty("GroupingExpansionState");
        }
    }
    bool _hideGroupedColumns;
    [ClientName("hideGroupedColumns")]
    public bool HideGroupedColumns
    {
        get
        {
            return _hideGroupedColumns;
        }
        set
        {
            _hideGroupedColumns = value;
            MarkDirty("HideGroupedColumns");
        }
    }
    WebGridGroupingStrategyDescription _groupStrategy;
    [ClientName("groupStrategy")]
    public WebGridGroupingStrategyDescription GroupStrategy
    {
        get
        {
            return _groupStrategy;
        }
        set
        {
            _groupStrategy = value;
            MarkDirty("GroupStrategy");
        }
    }
    string _dropAreaMessage;
    [ClientName("dropAreaMessage")]
    public string DropAreaMessage
    {
        get
        {
            return _dropAreaMessage;
        }
        set
        {
            _dropAreaMessage = value;
            MarkDirty("DropAreaMessage");
        }
    }
    string _groupRowTemplateRef;
    [ClientName("groupRowTemplateRef")]
    public string GroupRowTemplateRef
    {
        get
        {
            return _groupRowTemplateRef;
        }
        set
        {
            _groupRowTemplateRef = value;
            MarkDirty("GroupRowTemplateRef");
        }
    }
    string _groupAreaTemplateRef;
    [ClientName("groupAreaTemplateRef")]
    public string GroupAreaTemplateRef
    {
        get
        {
            return _groupAreaTemplateRef;
        }
        set
        {
            _groupAreaTemplateRef = value;
            MarkDirty("GroupAreaTemplateRef");
        }
    }
    bool _showGroupArea;
    [ClientName("showGroupArea")]
    public bool ShowGroupArea
    {
        get
        {
            return _showGroupArea;
        }
        set
        {
            _showGroupArea = value;
            MarkDirty("ShowGroupArea");
        }
    }
    /// <summary>
    /// The backing field name differs from the property, but MarkDirty and the metadata both use
    /// "DataPreLoadRef". NativeProperty is applied only to the two event-reference properties.
    /// </summary>
    string _dataPreLoad;
    [NativeProperty]
    [ClientName("dataPreLoadRef")]
    public string DataPreLoadRef
    {
        get
        {
            return _dataPreLoad;
        }
        set
        {
            _dataPreLoad = value;
            MarkDirty("DataPreLoadRef");
        }
    }
    string _onGroupingDone;
    [NativeProperty]
    [ClientName("onGroupingDoneRef")]
    public string OnGroupingDoneRef
    {
        get
        {
            return _onGroupingDone;
        }
        set
        {
            _onGroupingDone = value;
            MarkDirty("OnGroupingDoneRef");
        }
    }

}

/// <summary>
/// Registers the grid, its base directive metadata entries and six dependent description types.
/// </summary>
public class WebGridDescriptionMetadata
{
#region Registration

    private static Dictionary<string, string> _metadata;

    /// <summary>
    /// Empty. FillMetadata calls it after every other entry, so anything added here would override
    /// earlier keys.
    /// </summary>
    private static void RegisterOtherMetadata(Dictionary<string, string> metadata)
    {
    }

    private static void EnsureMetadata(TypeDescriptionContext context)
    {
        if (_metadata == null)
        {
            _metadata = new Dictionary<string, string>();
            FillMetadata(_metadata);
        }
        if (context.HasMetadata(_metadata))
        {
            return;
        }
        context.MarkSeen(_metadata);
        
        // Registers the element types of the three arrays, the grouping strategy, and both
        // event-argument types named by the grid's event entries.
        WebGroupByRecordDescriptionMetadata.Register(context);
        WebGroupingExpressionDescriptionMetadata.Register(context);
        WebGroupByExpandStateDescriptionMetadata.Register(context);
        WebGridGroupingStrategyDescriptionMetadata.Register(context);
        WebForOfStateEventArgsDescriptionMetadata.Register(context);
        WebGroupingDoneEventArgsDescriptionMetadata.Register(context);
    }
    internal static void FillMetadata(Dictionary<string, string> metadata)
    {
        // Base directive entries are copied first, so the grid-specific lines below can replace
        // shared keys such as __qualifiedNameTS.
        WebGridBaseDirectiveDescriptionMetadata.FillMetadata(metadata);
        metadata[@"__qualifiedNameTS"] = @"String:Grid";
        metadata[@"__tagNameWC"] = @"String:igc-grid";
        metadata[@"__packageNameWC"] = @"String:grids";
        metadata[@"GroupsExpanded"] = @"Boolean";
        // Template reference type string. The parenthesized prefix is kept exactly as written.
        metadata[@"DropAreaTemplateRef"] = @"(w:DropAreaTemplate,wf:DropAreaTemplate)TemplateRef::object";
        metadata[@"Id"] = @"String";
        // Array entries give the element's description class and, after the last colon, the name
        // matching that element's alias.
        metadata[@"GroupsRecords"] = @"Array:WebGroupByRecordDescription:GroupByRecord";
        // Data is passed as a reference string, not as a data object.
        metadata[@"DataRef"] = @"(w:Data,wf:Data)DataRef::object";
        metadata[@"FilteredData"] = @"Unknown";
        metadata[@"TotalItemCount"] = @"Number:double";
        metadata[@"GroupingExpressions"] = @"Array:WebGroupingExpressionDescription:GroupingExpression";
        metadata[@"GroupingExpansionState"] = @"Array:WebGroupByExpandStateDescription:GroupByExpandState";
        metadata[@"HideGroupedColumns"] = @"Boolean";
        metadata[@"GroupStrategy"] = @"ExportedType:WebGridGroupingStrategy";
        metadata[@"DropAreaMessage"] = @"String";
        metadata[@"GroupRowTemplateRef"] = @"(w:GroupRowTemplate,wf:GroupRowTemplate)TemplateRef::object";
        metadata[@"GroupAreaTemplateRef"] = @"(w:GroupAreaTemplate,wf:GroupAreaTemplate)TemplateRef::object";
        metadata[@"ShowGroupArea"] = @"Boolean";
        // Unlike the form's EventRef entries, the two grid event references end in ":customEvent".
        metadata[@"DataPreLoadRef"] = @"EventRef::dataPreLoad:customEvent";
        metadata[@"OnGroupingDoneRef"] = @"EventRef::onGroupingDone:customEvent";
        RegisterOtherMetadata(metadata);
    }
    /// <summary>
    /// The constructor and metadata are registered under "WebGrid", which must match
    /// WebGridDescription.Type.
    /// </summary>
    public static void Register(TypeDescriptionContext context)
    {
        EnsureMetadata(context);
        context.RegisterDescriptionConstructor("WebGrid", () => {
            return new WebGridDescription();
        });
        context.Register("WebGrid", _metadata);
    }
#endregion
}

}
