/*
 * View-models that edit indicator parameters and inputs, writing every user change straight into
 * the shared model objects. Typed parameters go through a generic base that parses the model's
 * value with a UiConverter and keeps the typed Value, the string in Parameter.Value and Error in
 * step, leaving each subclass only the choice of converter. Enum parameters narrow a string to a
 * fixed list. File parameters build a dialog filter and split the stored path into directory and
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZalraVo.Terminal.PagesCollection.Algo.Setup;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.WPFNevronChart;

namespace ZalraVo.Terminal.PagesCollection.Indicators.Parameters
{
    /// <summary>
    /// Adds nothing to the enum parameter; only its type differs.
    /// </summary>
    public class IndicatorColorParameterViewModel : IndicatorEnumParameterViewModel
    {
        public IndicatorColorParameterViewModel(IndicatorParameter parameter)
            : base(parameter)
        {
        }
    }

    public class IndicatorEnumParameterViewModel : IndicatorStringParameterViewModel
    {
        public IndicatorEnumParameterViewModel(IndicatorParameter parameter)
            : base(parameter)
        {
            // EnumNames is deduplicated, and a null list becomes empty. By this point the base
            // constructor has already parsed Parameter.Value into Value.
            EnumValues = parameter.EnumNames?.Distinct().ToList() ?? new List<string>();
            // A missing or unknown value is replaced by the first name, or by null when there are
            // none, and the setter writes that choice back into Parameter.Value.
            if (Value == null || !EnumValues.Contains(Value))
            {
                Value = EnumValues.FirstOrDefault();
            }
        }

        public IReadOnlyList<string> EnumValues { get; }
    }

    /// <summary>
    /// File parameter that stores a full path in Parameter.Value and edits the file name on its
    /// own; it uses no UiConverter.
    /// </summary>
    public class IndicatorFileParameterViewModel : IndicatorParameterViewModel
    {
        private string _fileName;

        public IndicatorFileParameterViewModel(IndicatorParameter parameter)
            : base(parameter)
        {
            // build filter
            var patterns = parameter.FileFilters?.Where(s => !string.IsNullOrWhiteSpace(s.FileMask) && !string.IsNullOrWhiteSpace(s.FileTypeName)) ??
                Enumerable.Empty<Common.BusinessObjects.AlgoFileFilterEntry>();

            // Builds a file-dialog filter of name|mask pairs. Entries (Data, *.csv) and (Any, *.*)
            // give "Data|*.csv|Any|*.*". Entries with a blank name or mask are skipped, and if
            // none are usable the filter is empty.
            var filterSB = new StringBuilder();

            foreach (var pair in patterns)
            {
                if (filterSB.Length > 0)
                    filterSB.Append('|');

                filterSB.Append(pair.FileTypeName).Append('|').Append(pair.FileMask);
            }

            Filter = filterSB.ToString();
            // The non-generic base constructor does not call UpdateValue, so the stored value is
            // normalized here.
            UpdateValue(Parameter.Value);
        }

        public string Filter { get; private set; }

        public string FileName
        {
            get => _fileName;
            set
            {
                if (FileName == value)
                    return;

                _fileName = value;
                CheckFileName();
                RaisePropertyChanged(nameof(FileName));

                // Renaming keeps the current directory and swaps only the file name in
                // Parameter.Value. If the path cannot be split or combined, the ArgumentException
                // is swallowed: the new name is still shown, but Parameter.Value keeps the old
                // path.
                try
                {
                    if (FilePath != null)
                    {
                        Parameter.Value = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(FilePath), _fileName);
                        RaisePropertyChanged(nameof(FilePath));
                    }
                }
                catch (ArgumentException) { }
            }
        }

        public string FilePath
        {
            get => Parameter.Value.ConvertToString();
            set
            {
                if (FilePath == value)
                    return;

                Parameter.Value = value;
                RaisePropertyChanged(nameof(FilePath));

                try
                {
                    // The shown file name is recomputed from the new path and validated; a path
                    // that GetFileName rejects leaves the previous name in place.
                    if (FilePath != null)
                    {
                        _fileName = System.IO.Path.GetFileName(FilePath);
                        CheckFileName();
                        RaisePropertyChanged(nameof(FileName));
                    }
                }
                catch (ArgumentException) { }
            }
        }

        public override void UpdateValue(object value)
        {
            var valueStr = value.ConvertToString() ?? string.Empty;
            // A value with no directory part is resolved against Config.AlgoDataDirectory, so
            // "prices.csv" becomes that directory combined with "prices.csv", while a full path is
            // kept. A null or empty value has no directory part either and becomes the directory
            // itself. Any exception is swallowed, possibly after Parameter.Value has already
            // changed.
            try
            {
                // update Parameter.Value
                if (System.IO.Path.GetFileName(valueStr) == valueStr)
                    valueStr = System.IO.Path.Combine(Config.AlgoDataDirectory, valueStr);

                Parameter.Value = valueStr;
                _fileName = System.IO.Path.GetFileName(valueStr);
                CheckFileName();
                RaisePropertyChanged(nameof(FilePath));
                RaisePropertyChanged(nameof(FileName));
            }
            catch { }
        }

        public override string ToString()
        {
            return $"{Name}: {FilePath}";
        }

        /// <summary>
        /// Sets Error to RequiredButNotSet for an empty name and to InvalidCharacters when any
        /// character is one of Path.GetInvalidFileNameChars; otherwise clears it.
        /// </summary>
        private void CheckFileName()
        {
            if (string.IsNullOrEmpty(FileName))
                Error = new ErrorMessageCodeViewModel(ErrorMessageCode.RequiredButNotSet);
            else if (!FileName.All(s => !InvalidFileNameChars.Contains(s)))
                Error = new ErrorMessageCodeViewModel(ErrorMessageCode.InvalidCharacters);
            else
                Error = null;
        }

        private static IReadOnlyCollection<char> InvalidFileNameChars = System.IO.Path.GetInvalidFileNameChars();
    }

    /// <summary>
    /// View-model for an indicator input that picks one reduction from a given list and writes the
    /// pick straight into Input.Reduction.
    /// </summary>
    public class IndicatorInputViewModel : ParameterViewModel
    {
        public class Invalid : IndicatorInputViewModel
        {
            /// <summary>
            /// The read-only Invalid variant gets no reductions, so the base constructor's Update
            /// sets Input.Reduction to null before the fixed error is stored.
            /// </summary>
            public Invalid(IndicatorInput input, Common.BusinessObjects.AlgoPropertyErrorCode errorCode) : base(input, Enumerable.Empty<string>())
            {
                Error = new AlgoPropertyErrorCodeViewModel(errorCode);
            }

            public Invalid(IndicatorInput input, ErrorMessageCode errorCode) : base(input, Enumerable.Empty<string>())
            {
                Error = new ErrorMessageCodeViewModel(errorCode);
            }

            public override bool IsReadonly => true;
        }

        public IndicatorInputViewModel(IndicatorInput input, IEnumerable<string> reductions)
        {
            Input = input;
            Reductions = reductions;

            Update(input.Reduction);
        }

        public IndicatorInput Input { get; }
        public override string Name => Input.Name;
        public string Id => Input.Id;
        public string DataSeriesBaseType => Input.DataSeriesBaseType;
        public bool IsRequired => true;
        public virtual bool IsReadonly => false;
        public IEnumerable<string> Reductions { get; }

        public string SelectedReduction
        {
            get => Input.Reduction;
            set
            {
                if (Input.Reduction == value)
                    return;

                Input.Reduction = value;
                RaisePropertyChanged(nameof(SelectedReduction));
            }
        }

        /// <summary>
        /// Keeps the reduction if Reductions contains it, otherwise takes the first one; an empty
        /// list gives null.
        /// </summary>
        public void Update(string reduction)
        {
            if (Reductions.Contains(reduction))
                SelectedReduction = reduction;
            else
                SelectedReduction = Reductions.FirstOrDefault();
        }
    }

    /// <summary>
    /// Common base for parameter view-models. It exposes the model's metadata, and subclasses load
    /// a raw value through UpdateValue.
    /// </summary>
    public abstract class IndicatorParameterViewModel : ParameterViewModel
    {
        public class Invalid : IndicatorParameterViewModel
        {
            public Invalid(IndicatorParameter parameter, Common.BusinessObjects.AlgoPropertyErrorCode errorCode) : base(parameter)
            {
                Error = new AlgoPropertyErrorCodeViewModel(errorCode);
            }

            public Invalid(IndicatorParameter parameter, ErrorMessageCode errorCode) : base(parameter)
            {
                Error = new ErrorMessageCodeViewModel(errorCode);
            }

            public override bool IsReadonly => true;

            /// <summary>
            /// Ignores new values, so an invalid entry never writes to Parameter.Value.
            /// </summary>
            public override void UpdateValue(object value) { }
        }

        public IndicatorParameterViewModel(IndicatorParameter parameter)
        {
            Parameter = parameter;
        }

        public IndicatorParameter Parameter { get; }
        public override string Name => Parameter.Name;
        public string Id => Parameter.Id;
        public string DataType => Parameter.DataType;
        public bool IsRequired => Parameter.IsRequired;
        public virtual bool IsReadonly => false;

        public abstract void UpdateValue(object value);
    }

    public abstract class IndicatorParameterViewModel<T> : IndicatorParameterViewModel
    {
        private T _value;

        // For UI display
        public T Value
        {
            get => _value;
            // Every assignment, even of an equal value, clears Error and writes the converter's
            // string form into Parameter.Value. A subclass without a Converter throws here.
            set
            {
                _value = value;
                RaisePropertyChanged("Value");
                Error = null;
                Parameter.Value = GetConverterOrThrow().ToString(value);
                RaisePropertyChanged(nameof(ValueStr));
            }
        }

        public string ValueStr
        {
            get
            {
                return Parameter.Value.ConvertToString();
            }

            set
            {
                // The comparison is by string, so when Parameter.Value holds a non-string, any
                // non-null text is parsed again.
                if (Parameter.Value as string == value)
                    return;

                // Order matters. Assigning Value clears Error and stores the formatted value; then
                // the raw text and the parse error overwrite both. The user's typed text is
                // therefore kept even when it does not parse.
                Value = GetConverterOrThrow().Parse(value, out var error);

                Parameter.Value = value;
                Error = error;
            }
        }

        /// <summary>
        /// Null unless a subclass overrides it; each typed subclass below returns a fixed
        /// UiConverter.
        /// </summary>
        internal virtual UiConverter<T> Converter => null;

        public IndicatorParameterViewModel(IndicatorParameter parameter) : base(parameter)
        {
            // This virtual call from the base constructor runs before any derived constructor
            // body, so Converter and UpdateValue overrides must not rely on fields those bodies
            // set.
            UpdateValue(parameter.Value);
        }

        public override void UpdateValue(object value)
        {
            // Null becomes a null string for Parse. The Value setter clears Error, so the parse
            // error is assigned after it.
            Value = GetConverterOrThrow().Parse(value?.ConvertToString(), out var error);
            Error = error;
        }

        public override string ToString()
        {
            return $"{Name}: {_value}";
        }

        protected UiConverter<T> GetConverterOrThrow()
        {
            if (Converter == null)
                throw new InvalidOperationException("This type of propety does not support string conversions.");
            return Converter;
        }
    }

    public class IndicatorBoolParameterViewModel : IndicatorParameterViewModel<bool>
    {
        public static bool[] _boolValues =
        {
            false, true
        };

        /// <summary>
        /// The two choices a boolean picker offers, false first.
        /// </summary>
        public IEnumerable<bool> BoolValues => _boolValues;

        internal override UiConverter<bool> Converter => UiConverter.Bool;

        public IndicatorBoolParameterViewModel(IndicatorParameter parameter)
            : base(parameter)
        {
        }
    }

    /// <summary>
    /// The int, nullable int, double, nullable double and string parameters differ only in the
    /// UiConverter they return.
    /// </summary>
    public class IndicatorIntParameterViewModel : IndicatorParameterViewModel<int>
    {
        internal override UiConverter<int> Converter => UiConverter.Int;
        public IndicatorIntParameterViewModel(IndicatorParameter parameter) : base(parameter)
        {
        }
    }

    public class IndicatorNullableIntParameterViewModel : IndicatorParameterViewModel<int?>
    {
        internal override UiConverter<int?> Converter => UiConverter.NullableInt;
        public IndicatorNullableIntParameterViewModel(IndicatorParameter parameter) : base(parameter)
        {
        }
    }

    public class IndicatorDoubleParameterViewModel : IndicatorParameterViewModel<double>
    {
        internal override UiConverter<double> Converter => UiConverter.Double;
        public IndicatorDoubleParameterViewModel(IndicatorParameter parameter) : base(parameter)
        {
        }
    }

    public class IndicatorNullableDoubleParameterViewModel : IndicatorParameterViewModel<double?>
    {
        internal override UiConverter<double?> Converter => UiConverter.NullableDouble;
        public IndicatorNullableDoubleParameterViewModel(IndicatorParameter parameter) : base(parameter)
        {
        }
    }

    public class IndicatorStringParameterViewModel : IndicatorParameterViewModel<string>
    {
        internal override UiConverter<string> Converter => UiConverter.String;
        public IndicatorStringParameterViewModel(IndicatorParameter parameter) : base(parameter)
        {
        }
    }
}
