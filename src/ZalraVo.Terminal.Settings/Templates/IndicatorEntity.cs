/*
 * Holds the persisted description of chart indicators as data contracts: which indicator plugin to
 * load, its parameters, inputs, output lines and levels, the timeframes it shows on, and the
 * sub-windows it draws in. Each entity stores its state in private fields marked as data members,
 * and its public properties wrap those fields, so the serialized element names follow the property
 * names. Properties for optional data fill in defaults on first read, which lets data saved
 * without those fields load. The collection wrappers hold a private list and provide add, remove
 * and enumerate; their Clone makes a new list that still refers to the same element objects.
 * Equality is by guid for single indicators and windows, and element by element for collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

namespace ZalraVo.Terminal.Settings.Templates
{
    /// <summary>
    /// Ordered wrapper over a list of indicator parameters, serialized as a collection contract in
    /// the shared namespace.
    /// </summary>
    [CollectionDataContract(Namespace = "ZalraVo.Terminal")]
    public class IndicatorParameters : IEnumerable<IndicatorParameter>, ICloneable, IEquatable<IndicatorParameters>
    {
        private List<IndicatorParameter> _indicatorParameters;

        public IndicatorParameters()
        {
            _indicatorParameters = new List<IndicatorParameter>();
        }

        /// <summary>
        /// Copies the items into a new list, so later adds or removes on the source collection do
        /// not affect this one.
        /// </summary>
        public IndicatorParameters(IEnumerable<IndicatorParameter> collection)
        {
            _indicatorParameters = new List<IndicatorParameter>(collection);
        }

        public int Count => _indicatorParameters.Count;

        /// <summary>
        /// Creates the backing list if it is null before adding. Duplicates are allowed, and null
        /// is stored as given.
        /// </summary>
        public void Add(IndicatorParameter parameter)
        {
            if (_indicatorParameters == null)
            {
                _indicatorParameters = new List<IndicatorParameter>();
            }
            _indicatorParameters.Add(parameter);
        }

        /// <summary>
        /// With no backing list there is nothing to remove, so it only creates an empty list.
        /// Otherwise List.Remove drops the first matching item, if there is one.
        /// </summary>
        public void Remove(IndicatorParameter parameter)
        {
            if (_indicatorParameters == null)
            {
                _indicatorParameters = new List<IndicatorParameter>();
                return;
            }
            _indicatorParameters.Remove(parameter);
        }

        public IEnumerator<IndicatorParameter> GetEnumerator() => _indicatorParameters.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// SequenceEqual compares counts, and then compares each pair in order using
        /// IndicatorParameter's equality. So the same parameters in a different order are not
        /// equal.
        /// </summary>
        public bool Equals(IndicatorParameters other)
        {
            if(other == null)
            {
                return false;
            }

            return this.SequenceEqual(other);
        }

        /// <summary>
        /// Shallow copy: the clone has its own list, but it refers to the same parameter objects.
        /// </summary>
        public object Clone() => new IndicatorParameters(_indicatorParameters);
    }

    /// <summary>
    /// Identifies an indicator plugin by id, package name and package location.
    /// </summary>
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class IndicatorPluginKey : ICloneable
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string PackageName { get; set; }

        [DataMember]
        public IndicatorRepositoryLocation PackageLocation { get; set; }

        /// <summary>
        /// Copies each of the three properties as a memberwise copy.
        /// </summary>
        public object Clone() => new IndicatorPluginKey()
        {
            Id = Id,
            PackageName = PackageName,
            PackageLocation = PackageLocation
        };
    }

    /// <summary>
    /// Plugin key made of a descriptor id and a package id. An Indicator can carry this key and the
    /// other one side by side.
    /// </summary>
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class IndicatorPluginKeyV2 : ICloneable
    {
        [DataMember]
        public string DescriptorId { get; set; }

        [DataMember]
        public string PackageId { get; set; }

        public object Clone() => new IndicatorPluginKeyV2()
        {
            DescriptorId = DescriptorId,
            PackageId = PackageId
        };
    }

    /// <summary>
    /// Saved settings of one indicator on a chart. Equality is decided only by Guid.
    /// </summary>
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class Indicator : IVisualizationProperties, ICloneable, IEquatable<Indicator>
    {
        /// <summary>
        /// Data members sit on the fields and take the property names as their element names, so
        /// renaming a field does not change the stored data.
        /// </summary>
        [DataMember(Name = nameof(PluginKey))]
        private IndicatorPluginKey _pluginKey;

        [DataMember(Name = nameof(PluginKeyV2))]
        private IndicatorPluginKeyV2 _pluginKeyV2;

        [DataMember(Name = nameof(Name))]
        private string _name;

        [DataMember(Name = nameof(Guid))]
        private string _guid;

        [DataMember(Name = nameof(Parameters))]
        private List<IndicatorParameter> _parameters;

        [DataMember(Name = nameof(Inputs))]
        private List<IndicatorInput> _inputs;

        /// <summary>
        /// The element names here differ from the property names (Lines and Levels), and the stored
        /// data depends on them.
        /// </summary>
        [DataMember(Name = "IndicatorLines")]
        private List<IndicatorLine> _lines;

        [DataMember(Name = "IndicatorLevels")]
        private List<IndicatorLevel> _levels;

        [DataMember(Name = nameof(ShowInSeparateWindow))]
        private bool _showInSeparateWindow;

        /// <summary>
        /// Nullable so that data saved without this element reads back as PerBarClosing through the
        /// property.
        /// </summary>
        [DataMember(Name = nameof(UpdateIndicatorType))]
        private UpdateIndicatorTypes? _updateIndicatorType;

        [DataMember(Name = nameof(WindowId))]
        private int _windowId;

        [DataMember(Name = nameof(ShapeWindowMappings))]
        private List<IndicatorWindowMapping> _shapeWindowMappings;

        /// <summary>
        /// These four fields are not data members, so they are lost in a save and load and must be
        /// filled in again after deserialization.
        /// </summary>
        private string _copyright;
        private string _description;
        private string _uiDisplayName;
        private AlgoMetadataErrorCode _error;

        /// <summary>
        /// Nullable so that a timeframe missing from saved data can be told apart from one
        /// explicitly turned off.
        /// </summary>
        [DataMember(Name = nameof(IsS1Selected))]
        private bool? _isS1Selected;

        [DataMember(Name = nameof(IsS10Selected))]
        private bool? _isS10Selected;

        [DataMember(Name = nameof(IsM1Selected))]
        private bool? _isM1Selected;

        [DataMember(Name = nameof(IsM5Selected))]
        private bool? _isM5Selected;

        [DataMember(Name = nameof(IsM15Selected))]
        private bool? _isM15Selected;

        [DataMember(Name = nameof(IsM30Selected))]
        private bool? _isM30Selected;

        [DataMember(Name = nameof(IsH1Selected))]
        private bool? _isH1Selected;

        [DataMember(Name = nameof(IsH4Selected))]
        private bool? _isH4Selected;

        [DataMember(Name = nameof(IsDailySelected))]
        private bool? _isDailySelected;

        [DataMember(Name = nameof(IsWeeklySelected))]
        private bool? _isWeeklySelected;

        [DataMember(Name = nameof(IsMonthlySelected))]
        private bool? _isMonthlySelected;

        public IndicatorPluginKey PluginKey { get => _pluginKey; set => _pluginKey = value; }

        public IndicatorPluginKeyV2 PluginKeyV2 { get => _pluginKeyV2; set => _pluginKeyV2 = value; }

        public string Name { get => _name; set => _name = value; }

        public string Guid { get => _guid; set => _guid = value; }

        /// <summary>
        /// No default is supplied here: Parameters stays null after the constructor and after
        /// loading data that lacks it, so callers must check for null.
        /// </summary>
        public List<IndicatorParameter> Parameters { get => _parameters; set => _parameters = value; }

        /// <summary>
        /// Created on first read when null, for example after deserialization that skipped the
        /// constructor, so callers always get a list.
        /// </summary>
        public List<IndicatorInput> Inputs { get => _inputs ?? (_inputs = new List<IndicatorInput>()); set => _inputs = value; }

        public List<IndicatorLine> Lines { get => _lines ?? (_lines = new List<IndicatorLine>()); set => _lines = value; }

        public List<IndicatorLevel> Levels { get => _levels; set => _levels = value; }

        public bool ShowInSeparateWindow { get => _showInSeparateWindow; set => _showInSeparateWindow = value; }

        /// <summary>
        /// Reads PerBarClosing when the stored value is null. The setter always stores a non-null
        /// value.
        /// </summary>
        public UpdateIndicatorTypes UpdateIndicatorType { get => _updateIndicatorType ?? UpdateIndicatorTypes.PerBarClosing; set => _updateIndicatorType = value; }

        public int WindowId { get => _windowId; set => _windowId = value; }

        public List<IndicatorWindowMapping> ShapeWindowMappings { get => _shapeWindowMappings; set => _shapeWindowMappings = value; }

        public string Copyright { get => _copyright; set => _copyright = value; }

        public string Description
        {
            get => _description;
            set => _description = value;
        }

        public string UiDisplayName { get => _uiDisplayName; set => _uiDisplayName = value; }

        public AlgoMetadataErrorCode Error { get => _error; set => _error = value; }

        /// <summary>
        /// Each timeframe flag works the same way: a null field reads as true and writes true back.
        /// For example, a new Indicator reads IsS1Selected as true, and after the first read the
        /// field holds true.
        /// </summary>
        public bool IsS1Selected { get => _isS1Selected ?? (_isS1Selected = true).Value; set => _isS1Selected = value; }

        public bool IsS10Selected { get => _isS10Selected ?? (_isS10Selected = true).Value; set => _isS10Selected = value; }

        public bool IsM1Selected { get => _isM1Selected ?? (_isM1Selected = true).Value; set => _isM1Selected = value; }

        public bool IsM5Selected { get => _isM5Selected ?? (_isM5Selected = true).Value; set => _isM5Selected = value; }

        public bool IsM15Selected { get => _isM15Selected ?? (_isM15Selected = true).Value; set => _isM15Selected = value; }

        public bool IsM30Selected { get => _isM30Selected ?? (_isM30Selected = true).Value; set => _isM30Selected = value; }

        public bool IsH1Selected { get => _isH1Selected ?? (_isH1Selected = true).Value; set => _isH1Selected = value; }

        public bool IsH4Selected { get => _isH4Selected ?? (_isH4Selected = true).Value; set => _isH4Selected = value; }

        public bool IsDailySelected { get => _isDailySelected ?? (_isDailySelected = true).Value; set => _isDailySelected = value; }

        public bool IsWeeklySelected { get => _isWeeklySelected ?? (_isWeeklySelected = true).Value; set => _isWeeklySelected = value; }

        public bool IsMonthlySelected { get => _isMonthlySelected ?? (_isMonthlySelected = true).Value; set => _isMonthlySelected = value; }

        /// <summary>
        /// DataContractSerializer does not run this constructor, so these defaults only apply to
        /// indicators created in code. Parameters and Guid are left null.
        /// </summary>
        public Indicator()
        {
            _pluginKey = null;
            _pluginKeyV2 = null;
            _showInSeparateWindow = false;
            _updateIndicatorType = UpdateIndicatorTypes.PerBarClosing;
            _windowId = 0;
            _name = "Default Indicator Name";
            _copyright = "Copyright";
            _inputs = new List<IndicatorInput>();
            _lines = new List<IndicatorLine>();
            _levels = new List<IndicatorLevel>();
            _shapeWindowMappings = new List<IndicatorWindowMapping>();
        }

        /// <summary>
        /// Deep copy: the plugin keys, lines, parameters, inputs, levels and mappings are each
        /// cloned. Inputs and lines fall back to an empty list; parameters, levels and mappings stay
        /// null if the source is null.
        /// </summary>
        public object Clone()
        {
            // The timeframe flags are copied as raw nullable values, so unset flags stay unset.
            // The guid is copied as well, so the clone Equals its source.
            return new Indicator
            {
                _pluginKey = (IndicatorPluginKey)_pluginKey?.Clone(),
                _pluginKeyV2 = (IndicatorPluginKeyV2)_pluginKeyV2?.Clone(),
                _showInSeparateWindow = _showInSeparateWindow,
                _updateIndicatorType = _updateIndicatorType,
                _windowId = _windowId,
                _name = _name,
                _guid = _guid,
                _copyright = _copyright,
                _description = _description,
                _uiDisplayName = _uiDisplayName,
                _error = _error,
                _lines = _lines?.Select(line => (IndicatorLine)line.Clone()).ToList() ?? new List<IndicatorLine>(),
                _parameters = _parameters?.Select(indicatorParameter => (IndicatorParameter)indicatorParameter.Clone()).ToList(),
                _inputs = _inputs?.Select(input => (IndicatorInput)input.Clone()).ToList() ?? new List<IndicatorInput>(),
                _levels = _levels?.Select(level => (IndicatorLevel)level.Clone()).ToList(),
                _shapeWindowMappings = _shapeWindowMappings?.Select(mapping => (IndicatorWindowMapping)mapping.Clone()).ToList(),

                _isS1Selected = _isS1Selected,
                _isS10Selected = _isS10Selected,
                _isM1Selected = _isM1Selected,
                _isM5Selected = _isM5Selected,
                _isM15Selected = _isM15Selected,
                _isM30Selected = _isM30Selected,
                _isH1Selected = _isH1Selected,
                _isH4Selected = _isH4Selected,
                _isDailySelected = _isDailySelected,
                _isWeeklySelected = _isWeeklySelected,
                _isMonthlySelected = _isMonthlySelected
            };
        }

        /// <summary>
        /// Exact type match is required, so an instance of a derived type never equals a base
        /// Indicator. Two indicators whose guids are both null compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            var other = (Indicator)obj;

            return other._guid == _guid;
        }

        public bool Equals(Indicator other)
        {
            if(other == null)
            {
                return false;
            }

            return other._guid == _guid;
        }
    }

    /// <summary>
    /// Ordered wrapper over a list of indicators, with the same null handling in Add and Remove as
    /// the parameter collection.
    /// </summary>
    [CollectionDataContract(Namespace = "ZalraVo.Terminal")]
    public class Indicators : IEnumerable<Indicator>, ICloneable, IEquatable<Indicators>
    {
        private List<Indicator> _indicators;

        public Indicators()
        {
            _indicators = new List<Indicator>();
        }

        public Indicators(IEnumerable<Indicator> collection)
        {
            _indicators = new List<Indicator>(collection);
        }

        public int Count => _indicators.Count;

        public void Add(Indicator indicator)
        {
            if (_indicators == null)
            {
                _indicators = new List<Indicator>();
            }
            _indicators.Add(indicator);
        }

        public void Remove(Indicator indicator)
        {
            if (_indicators == null)
            {
                _indicators = new List<Indicator>();
                return;
            }
            _indicators.Remove(indicator);
        }

        /// <summary>
        /// Shallow: the clone has a new list holding the same Indicator instances, so changes to an
        /// indicator show through both.
        /// </summary>
        public object Clone() => new Indicators(_indicators);

        /// <summary>
        /// SequenceEqual uses Indicator's IEquatable implementation, so this compares the guids
        /// position by position. Other settings are ignored.
        /// </summary>
        public bool Equals(Indicators other)
        {
            if(other == null)
            {
                return false;
            }

            return this.SequenceEqual(other);
        }

        public IEnumerator<Indicator> GetEnumerator() => _indicators.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// Layout of one indicator sub-window: height, optional fixed vertical range, and the names of
    /// the output series shown in it.
    /// </summary>
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class IndicatorWindow : ICloneable, IEquatable<IndicatorWindow>
    {
        /// <summary>
        /// Not a data member, so a window loaded from data has a null Guid until one is set.
        /// </summary>
        private string _guid;

        [DataMember(Name = nameof(WindowId))]
        private int _windowId;

        [DataMember(Name = nameof(Height))]
        private double _height;

        [DataMember(Name = nameof(FixedMinimum))]
        private decimal _fixedMinimum;

        [DataMember(Name = nameof(IsFixedMinimumEnabled))]
        private bool _isFixedMinimumEnabled;

        [DataMember(Name = nameof(FixedMaximum))]
        private decimal _fixedMaximum;

        [DataMember(Name = nameof(IsFixedMaximumEnabled))]
        private bool _isFixedMaximumEnabled;

        [DataMember(Name = nameof(OutputSeries))]
        private List<string> _outputSeries;

        public string Guid { get => _guid; set => _guid = value; }

        /// <summary>
        /// Default fixed range is 0 to 1. Both limits stay inactive until their enable flags are
        /// set.
        /// </summary>
        public IndicatorWindow()
        {
            _fixedMinimum = 0.0m;
            _fixedMaximum = 1.0m;
            _outputSeries = new List<string>();
        }

        public int WindowId { get => _windowId; set => _windowId = value; }

        public double Height { get => _height; set => _height = value; }

        public decimal FixedMinimum { get => _fixedMinimum; set => _fixedMinimum = value; }

        public bool IsFixedMinimumEnabled { get => _isFixedMinimumEnabled; set => _isFixedMinimumEnabled = value; }

        public decimal FixedMaximum { get => _fixedMaximum; set => _fixedMaximum = value; }

        public bool IsFixedMaximumEnabled { get => _isFixedMaximumEnabled; set => _isFixedMaximumEnabled = value; }

        /// <summary>
        /// Recreated on read when null, so callers always get a list.
        /// </summary>
        public List<string> OutputSeries { get => _outputSeries ?? (_outputSeries = new List<string>()); set => _outputSeries = value; }

        /// <summary>
        /// Auto-property with no data member, so it is not persisted and loads as false.
        /// </summary>
        public bool IsNewWindow { get; set; }

        /// <summary>
        /// Copies the height, the fixed range with its flags, and a new list of the series names.
        /// WindowId, Guid and IsNewWindow are not copied, so the clone has 0, null and false for
        /// them.
        /// </summary>
        public object Clone()
        {
            return new IndicatorWindow
            {
                _height = _height,
                _fixedMinimum = _fixedMinimum,
                _fixedMaximum = _fixedMaximum,
                _isFixedMinimumEnabled = _isFixedMinimumEnabled,
                _isFixedMaximumEnabled = _isFixedMaximumEnabled,
                _outputSeries = _outputSeries?.ToList()
            };
        }

        /// <summary>
        /// Equal only when the guids match. Two windows that both have a null Guid are equal.
        /// </summary>
        public bool Equals(IndicatorWindow other)
        {
            if(other == null)
            {
                return false;
            }

            return other.Guid == Guid;
        }
    }

    /// <summary>
    /// Ordered list of indicator windows, with positional access and insertion.
    /// </summary>
    [CollectionDataContract(Namespace = "ZalraVo.Terminal")]
    public class IndicatorWindows : IEnumerable<IndicatorWindow>, ICloneable, IEquatable<IndicatorWindows>
    {
        private List<IndicatorWindow> _iWindows;

        public IndicatorWindows()
        {
            _iWindows = new List<IndicatorWindow>();
        }

        public IndicatorWindows(IEnumerable<IndicatorWindow> collection)
        {
            _iWindows = new List<IndicatorWindow>(collection);
        }

        public int Count => _iWindows.Count;

        public void Add(IndicatorWindow iWindow)
        {
            if (_iWindows == null)
            {
                _iWindows = new List<IndicatorWindow>();
            }
            _iWindows.Add(iWindow);
        }

        public void Remove(IndicatorWindow iWindow)
        {
            if (_iWindows == null)
            {
                _iWindows = new List<IndicatorWindow>();
                return;
            }
            _iWindows.Remove(iWindow);
        }

        /// <summary>
        /// When the list is null it is only created, and the given window is not inserted.
        /// Otherwise List.Insert applies, which accepts an index from 0 to Count.
        /// </summary>
        public void Insert(int index, IndicatorWindow iWindow)
        {
            if (_iWindows == null)
            {
                _iWindows = new List<IndicatorWindow>();
                return;
            }
            _iWindows.Insert(index, iWindow);
        }

        public object Clone() => new IndicatorWindows(_iWindows);

        /// <summary>
        /// Compares only the count and the height at each position, with a tolerance of 0.001. For
        /// example, heights 100.0005 and 100.0 match, but 100.002 and 100.0 do not. Guids and fixed
        /// ranges are ignored.
        /// </summary>
        public bool Equals(IndicatorWindows other)
        {
            if(other == null)
            {
                return false;
            }

            var count = Count;
            if (count != other.Count)
            {
                return false;
            }

            for (var i = 0; i < count; i++)
            {
                if (Math.Abs(this[i].Height - other[i].Height) > 0.001)
                {
                    return false;
                }
            }

            return true;
        }

        public IEnumerator<IndicatorWindow> GetEnumerator() => _iWindows.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// An out-of-range index returns null instead of throwing. Equals only reads indexes below
        /// a count that both lists share, so it never sees null from here.
        /// </summary>
        public IndicatorWindow this[int index]
        {
            get
            {
                if (index < 0 || index >= _iWindows.Count)
                {
                    return null;
                }
                return _iWindows[index];
            }
        }
    }

    /// <summary>
    /// Pairs a window id with the target window id it maps to. A cloned Indicator deep-copies its
    /// list of these.
    /// </summary>
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class IndicatorWindowMapping : ICloneable
    {
        [DataMember(Name = nameof(DefaultWindowId))]
        private int _defaultWindowId;

        [DataMember(Name = nameof(TargetWindowId))]
        private int _targetWindowId;

        public int DefaultWindowId { get => _defaultWindowId; set => _defaultWindowId = value; }

        public int TargetWindowId { get => _targetWindowId; set => _targetWindowId = value; }

        public object Clone()
        {
            return new IndicatorWindowMapping
            {
                _defaultWindowId = _defaultWindowId,
                _targetWindowId = _targetWindowId
            };
        }
    }
}
