namespace ZalraVo.Terminal.Common.BusinessObjects
{
  #region Messages

  public abstract class AlgoParameterConfig<T> : global::ZalraVo.Terminal.Common.BusinessObjects.AlgoParameterConfig
   {
    #region Fields


    /// <summary>
    /// &lt;summary&gt;
    /// Parameter value.
    /// &lt;/summary&gt;
    /// </summary>
    public T Value
    {
      get;
      set;
    }

    /// <summary>
    /// The boxed property value.
    /// </summary>
    public override object ValueObject
    {
      // For the nullable variants this returns null when no value is set, not a boxed default.
      get { return Value; }
    }

    #endregion

    protected AlgoParameterConfig()
    {
    }

    /// <summary>
    /// Value is copied by plain assignment. Each subclass's Clone relies on this constructor chain
    /// to carry the base fields and Value into the new instance.
    /// </summary>
    protected AlgoParameterConfig(AlgoParameterConfig<T> other)
      : base(other)
    {
      Value = other.Value;
    }
  }

  public class AlgoBoolParameterConfig : global::ZalraVo.Terminal.Common.BusinessObjects.AlgoParameterConfig<bool>
   {
    public AlgoBoolParameterConfig()
    {
    }

    protected AlgoBoolParameterConfig(AlgoBoolParameterConfig other)
      : base(other)
    {
    }

    /// <summary>
    /// Deep clone an instance of fdk-dotnet.algotest.core.AlgoBoolParameterConfig
    /// </summary>
    /// <returns></returns>
    public override AlgoPropertyConfig Clone()
    {
      return new AlgoBoolParameterConfig(this);
    }
  }

  /// <summary>
  /// Configuration of a certain Int32 parameter.
  /// </summary>
  public class AlgoInt32ParameterConfig : global::ZalraVo.Terminal.Common.BusinessObjects.AlgoParameterConfig<int>
   {
    public AlgoInt32ParameterConfig()
    {
    }

    protected AlgoInt32ParameterConfig(AlgoInt32ParameterConfig other)
      : base(other)
    {
    }

    /// <summary>
    /// Deep clone an instance of fdk-dotnet.algotest.core.AlgoInt32ParameterConfig
    /// </summary>
    /// <returns></returns>
    public override AlgoPropertyConfig Clone()
    {
      return new AlgoInt32ParameterConfig(this);
    }
  }

  /// <summary>
  /// Configuration of a certain Nullable&lt;Int32&gt; parameter.
  /// </summary>
  public class AlgoNullableInt32ParameterConfig : global::ZalraVo.Terminal.Common.BusinessObjects.AlgoParameterConfig<int?>
   {
    public AlgoNullableInt32ParameterConfig()
    {
    }

    protected AlgoNullableInt32ParameterConfig(AlgoNullableInt32ParameterConfig other)
      : base(other)
    {
    }

    /// <summary>
    /// Deep clone an instance of fdk-dotnet.algotest.core.AlgoNullableInt32ParameterConfig
    /// </summary>
    /// <returns></returns>
    public override AlgoPropertyConfig Clone()
    {
      return new AlgoNullableInt32ParameterConfig(this);
    }
  }

  /// <summary>
  /// Configuration of a certain Double parameter.
  /// </summary>
  public class AlgoDoubleParameterConfig : global::ZalraVo.Terminal.Common.BusinessObjects.AlgoParameterConfig<double>
   {
    public AlgoDoubleParameterConfig()
    {
    }

    protected AlgoDoubleParameterConfig(AlgoDoubleParameterConfig other)
      : base(other)
    {
    }

    /// <summary>
    /// Deep clone an instance of fdk-dotnet.algotest.core.AlgoDoubleParameterConfig
    /// </summary>
    /// <returns></returns>
    public override AlgoPropertyConfig Clone()
    {
      return new AlgoDoubleParameterConfig(this);
    }
  }

  /// <summary>
  /// Configuration of a certain Nullable&lt;Double&gt; parameter.
  /// </summary>
  public class AlgoNullableDoubleParameterConfig : global::ZalraVo.Terminal.Common.BusinessObjects.AlgoParameterConfig<double?>
   {
    public AlgoNullableDoubleParameterConfig()
    {
    }

    protected AlgoNullableDoubleParameterConfig(AlgoNullableDoubleParameterConfig other)
      : base(other)
    {
    }

    /// <summary>
    /// Deep clone an instance of fdk-dotnet.algotest.core.AlgoNullableDoubleParameterConfig
    /// </summary>
    /// <returns></returns>
    public override AlgoPropertyConfig Clone()
    {
      return new AlgoNullableDoubleParameterConfig(this);
    }
  }

  /// <summary>
  /// Configuration of a certain String parameter.
  /// </summary>
  public class AlgoStringParameterConfig : global::ZalraVo.Terminal.Common.BusinessObjects.AlgoParameterConfig<string>
   {
    public AlgoStringParameterConfig()
    {
    }

    protected AlgoStringParameterConfig(AlgoStringParameterConfig other)
      : base(other)
    {
    }

    /// <summary>
    /// Deep clone an instance of fdk-dotnet.algotest.core.AlgoStringParameterConfig
    /// </summary>
    /// <returns></returns>
    public override AlgoPropertyConfig Clone()
    {
      return new AlgoStringParameterConfig(this);
    }
  }

  /// <summary>
  /// Configuration of a certain Enum parameter.
  /// </summary>
  public class AlgoEnumParameterConfig : global::ZalraVo.Terminal.Common.BusinessObjects.AlgoParameterConfig<string>
   {
    public AlgoEnumParameterConfig()
    {
    }

    protected AlgoEnumParameterConfig(AlgoEnumParameterConfig other)
      : base(other)
    {
    }

    /// <summary>
    /// Deep clone an instance of fdk-dotnet.algotest.core.AlgoEnumParameterConfig
    /// </summary>
    /// <returns></returns>
    public override AlgoPropertyConfig Clone()
    {
      return new AlgoEnumParameterConfig(this);
    }
  }

  /// <summary>
  /// Configuration of a certain file parameter.
  /// </summary>
  public class AlgoFileParameterConfig : global::ZalraVo.Terminal.Common.BusinessObjects.AlgoParameterConfig
   {
    #region Fields

    private string _filePath;


    /// <summary>
    /// Parameter value (file name).
    /// </summary>
    public string FileName
    {
      get;
      set;
    }

    /// <summary>
    /// Parameter value (file path).
    /// </summary>
    public string FilePath
    {
      // FilePath falls back to FileName until a path is set explicitly. Assigning null restores
      // the fallback.
      get { return _filePath ?? FileName; }
      set { _filePath = value; }
    }

    /// <summary>
    /// The boxed property value.
    /// </summary>
    public override object ValueObject
    {
      // The boxed value is the file name, not the resolved path.
      get { return FileName; }
    }

    #endregion

    public AlgoFileParameterConfig()
    {
    }

    protected AlgoFileParameterConfig(AlgoFileParameterConfig other)
      : base(other)
    {
      FileName = other.FileName;
      // This copies the backing field, not FilePath. A clone with no explicit path keeps following
      // its own FileName rather than freezing the current one.
      _filePath = other._filePath;
    }

    /// <summary>
    /// Deep clone an instance of fdk-dotnet.algotest.core.AlgoFileParameterConfig
    /// </summary>
    /// <returns></returns>
    public override AlgoPropertyConfig Clone()
    {
      return new AlgoFileParameterConfig(this);
    }
  }

  public abstract class AlgoInputConfig : global::ZalraVo.Terminal.Common.BusinessObjects.AlgoPropertyConfig
   {
    #region Fields


    /// <summary>
    /// The selected symbol.
    /// </summary>
    public global::ZalraVo.Terminal.Common.BusinessObjects.AlgoSymbolConfig SelectedSymbol
    {
      // Each new input starts with its own empty symbol config, so SelectedSymbol is non-null
      // unless someone assigns null.
      get;
      set;
    } = new global::ZalraVo.Terminal.Common.BusinessObjects.AlgoSymbolConfig();



    #endregion

    protected AlgoInputConfig()
    {
    }

    protected AlgoInputConfig(AlgoInputConfig other)
      : base(other)
    {
      // The symbol is cloned so the copy never shares a mutable symbol config with the source. A
      // null symbol stays null.
      SelectedSymbol = other.SelectedSymbol?.Clone();
    }
  }

  /// <summary>
  /// &lt;summary&gt;
  /// Unique key of an algo package and type.
  /// &lt;/summary&gt;
  /// </summary>
  public class AlgoReductionKey : global::System.IComparable<AlgoReductionKey>, global::System.IEquatable<AlgoReductionKey>
   {
    #region Fields
    /// <summary>
    /// &lt;summary&gt;Package ID.&lt;/summary&gt;
    /// </summary>
    public string PackageId
    {
      get;
      set;
    }

    /// <summary>
    /// &lt;summary&gt;Descriptor ID (algo class name).&lt;/summary&gt;
    /// </summary>
    public string DescriptorId
    {
      get;
      set;
    }

    #endregion

    #region Equality

    public override bool Equals(object other)
    {
      // Any object that is not an AlgoReductionKey becomes null here and so compares unequal.
      return Equals(other as AlgoReductionKey);
    }

    public override int GetHashCode()
    {
      // Null and empty ids add nothing to the hash, so a null id and an empty id hash alike even
      // though Equals tells them apart. XOR also ignores which id holds which text: PackageId "a"
      // with DescriptorId "a" cancels back to 1.
      int hash = 1;

      if (PackageId != null && PackageId.Length != 0)
        hash ^= PackageId.GetHashCode();

      if (DescriptorId != null && DescriptorId.Length != 0)
        hash ^= DescriptorId.GetHashCode();

      return hash;
    }

    public bool Equals(AlgoReductionKey other)
    {
      if (other == null)
        return false;

      if (ReferenceEquals(other, this))
        return true;

      // This uses ordinal string equality. It must agree with GetHashCode: keys that are equal
      // here always hash alike.
      if (PackageId != other.PackageId)
        return false;

      if (DescriptorId != other.DescriptorId)
        return false;

      return true;
    }

    #endregion

    /// <summary>
    /// This orders keys by PackageId first, then by DescriptorId. String.CompareTo is
    /// culture-sensitive, so the order can differ from the ordinal test in Equals. A null id on
    /// this instance counts as a tie at that step.
    /// </summary>
    public int CompareTo(AlgoReductionKey other)
    {
      var f = PackageId?.CompareTo(other.PackageId) ?? 0;
      if (f != 0)
        return f;

      return DescriptorId?.CompareTo(other.DescriptorId) ?? 0;
    }

    #region Methods

    /// <summary>
    /// Deep clone an instance of fdk-dotnet.algotest.core.AlgoReductionKey
    /// </summary>
    /// <returns></returns>
    public AlgoReductionKey Clone()
    {
      // Both ids are strings, which are immutable, so copying the references gives an independent
      // key.
      return new AlgoReductionKey
      {
        PackageId = PackageId,
        DescriptorId = DescriptorId,
      };
    }

    #endregion
    
  }
 
  #endregion
}
