/*
 * A view model that holds one plugin parameter as text. Load turns a saved config into text, each
 * Value edit notifies listeners and re-runs validation, and Save parses the text back into the
 * typed config that matches the descriptor's data type. IsValid and Save share one parsing
 * routine, so text counts as valid exactly when Save would produce a config for it.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.PagesCollection.Algo.Setup
{
    /// <summary>
    /// A plugin parameter edited as text and saved as the config of its data type. Text that
    /// doesn't parse as that type, or a required value left empty, makes it invalid.
    /// </summary>
    public class AlgoParameterSetupViewModel : AlgoPropertySetupViewModel
    {
        /// <summary>
        /// Nullable types are matched by prefix, because their full names continue with the
        /// argument's assembly details after these characters.
        /// </summary>
        private const string NullableInt32Type = "System.Nullable`1[[System.Int32";
        private const string NullableDoubleType = "System.Nullable`1[[System.Double";

        private readonly AlgoParameterDescriptor _descriptor;
        private string _value;

        public AlgoParameterSetupViewModel(AlgoParameterDescriptor descriptor)
            : base(descriptor)
        {
            _descriptor = descriptor;
        }

        public string DataType => _descriptor.DataType;

        public bool IsRequired => _descriptor.IsRequired;

        public List<string> EnumValues => _descriptor.EnumValues;

        public string Value
        {
            get => _value;
            set
            {
                // Equal text returns early, so listeners aren't notified and validation isn't
                // re-run for a set that changes nothing.
                if (_value == value)
                    return;
                _value = value;
                RaisePropertyChanged(nameof(Value));
                OnValidityChanged();
            }
        }

        /// <summary>
        /// Empty text passes only for an optional parameter whose type can hold nothing. An
        /// optional empty string passes, but an optional empty System.Int32 fails because empty
        /// text doesn't parse as an int.
        /// </summary>
        public override bool IsValid => base.IsValid && (string.IsNullOrEmpty(Value) ? !IsRequired && IsNullable : TryCreateConfig(out _));

        private bool IsNullable => _descriptor.IsEnum || DataType == "System.String" || DataType == "ZalraVo.Algo.Api.File"
            || DataType?.StartsWith(NullableInt32Type) == true || DataType?.StartsWith(NullableDoubleType) == true;

        public override void Reset()
        {
            Value = _descriptor.DefaultValue;
        }

        public override void Load(AlgoPropertyConfig srcProperty)
        {
            // Values are written with the current culture, and TryCreateConfig parses with the
            // current culture too. Under a comma-decimal culture, 1.5 loads as "1,5" and parses
            // back to 1.5.
            if (srcProperty is AlgoFileParameterConfig file)
                Value = file.FilePath;
            else if (srcProperty is AlgoParameterConfig prop)
                Value = System.Convert.ToString(prop.ValueObject, CultureInfo.CurrentCulture);
        }

        public override AlgoPropertyConfig Save()
        {
            // Yields null when the text doesn't parse; AlgoPluginConfigViewModel.Save drops null
            // entries.
            TryCreateConfig(out var config);
            return config;
        }

        private bool TryCreateConfig(out AlgoParameterConfig config)
        {
            config = null;
            var text = Value ?? string.Empty;
            // Enum text is accepted as it is, without being checked against EnumValues.
            if (_descriptor.IsEnum)
                config = new AlgoEnumParameterConfig { Id = Id, Value = text };
            else if (DataType == "System.Boolean" && bool.TryParse(text, out var boolValue))
                config = new AlgoBoolParameterConfig { Id = Id, Value = boolValue };
            else if (DataType == "System.Int32" && int.TryParse(text, out var intValue))
                config = new AlgoInt32ParameterConfig { Id = Id, Value = intValue };
            else if (DataType == "System.Double" && double.TryParse(text, out var doubleValue))
                config = new AlgoDoubleParameterConfig { Id = Id, Value = doubleValue };
            else if (DataType?.StartsWith(NullableInt32Type) == true && (text.Length == 0 || int.TryParse(text, out _)))
                config = new AlgoNullableInt32ParameterConfig { Id = Id, Value = text.Length == 0 ? null : int.Parse(text) };
            else if (DataType?.StartsWith(NullableDoubleType) == true && (text.Length == 0 || double.TryParse(text, out _)))
                config = new AlgoNullableDoubleParameterConfig { Id = Id, Value = text.Length == 0 ? null : double.Parse(text) };
            else if (DataType == "System.String")
                config = new AlgoStringParameterConfig { Id = Id, Value = text };
            else if (DataType == "ZalraVo.Algo.Api.File")
                config = new AlgoFileParameterConfig { Id = Id, FileName = Path.GetFileName(text), FilePath = text };
            // When no branch matches, including for an unknown data type, config stays null and
            // the value is invalid.
            return config != null;
        }
    }
}
