/*
 * A view model that gathers a plugin instance's settings, with one child view model for each
 * parameter, input and output in the descriptor. The constructor builds the children, subscribes
 * to their validity and runs Reset, which fills in plugin and server defaults. Load then lays a
 * saved config over those values, and Save builds a new config from the current state. Each child
 * validity change and each id edit runs Validate, which recomputes IsValid and raises
 * ValidityChanged for whoever listens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.PagesCollection.Algo.Setup.Inputs;
using ZalraVo.Terminal.PagesCollection.Algo.Setup.Outputs;

namespace ZalraVo.Terminal.PagesCollection.Algo.Setup
{
    /// <summary>
    /// The settings of one bot or indicator instance: id, timeframes, symbol, mapping,
    /// permissions and one view model per parameter, input and output of the plugin. Built with
    /// the defaults of the plugin and the server; Load puts an existing config over them.
    /// </summary>
    public class AlgoPluginConfigViewModel : ViewModelBase
    {
        private readonly AlgoSetupMetadata _setupMetadata;
        private readonly IAlgoPluginIdProvider _idProvider;
        /// <summary>
        /// Reset and Load write this field directly and raise its change once at the end, so
        /// Validate doesn't run before the other settings are in place.
        /// </summary>
        private string _instanceId;
        private AlgoTimeframe _selectedTimeFrame;
        private AlgoTimeframe _selectedModelTimeFrame;
        private AlgoSymbolConfig _mainSymbol;
        private AlgoMappingInfo _selectedMapping;
        private bool _allowTrade;
        private bool _isolate;
        private bool _runBot;
        private bool _isValid;

        public AlgoPluginConfigViewModel(AlgoPluginInfo plugin, AlgoSetupMetadata setupMetadata, bool isEditMode, IAlgoPluginIdProvider idProvider)
        {
            Plugin = plugin;
            _setupMetadata = setupMetadata;
            _idProvider = idProvider;
            IsEditMode = isEditMode;

            var descriptor = plugin.Descriptor;
            Parameters = (descriptor.Parameters ?? new List<AlgoParameterDescriptor>())
                .Select(p => (AlgoPropertySetupViewModel)new AlgoParameterSetupViewModel(p)).ToList();
            // CreateInput returns null for input types that have no setup, so those inputs are
            // filtered out and never appear in the saved config.
            Inputs = (descriptor.Inputs ?? new List<AlgoInputDescriptor>()).Select(CreateInput).Where(i => i != null).ToList();
            Outputs = (descriptor.Outputs ?? new List<AlgoOutputDescriptor>()).Select(CreateOutput).ToList();

            // The subscription is made before Reset, so validity changes raised by the children's
            // resets already reach Validate.
            foreach (var property in AllProperties)
                property.ValidityChanged += Validate;

            Reset();
        }

        /// <summary>
        /// Raised on every Validate call, even when IsValid hasn't changed.
        /// </summary>
        public event Action ValidityChanged;

        public AlgoPluginInfo Plugin { get; }

        public bool IsEditMode { get; }

        public IReadOnlyList<AlgoPropertySetupViewModel> Parameters { get; }

        public IReadOnlyList<AlgoPropertySetupViewModel> Inputs { get; }

        public IReadOnlyList<AlgoPropertySetupViewModel> Outputs { get; }

        /// <summary>
        /// Null when the metadata carries no API info; AvailableMappings is likewise null without
        /// mapping data.
        /// </summary>
        public List<AlgoTimeframe> AvailableTimeFrames => _setupMetadata.Api?.TimeFrames;

        public List<AlgoMappingInfo> AvailableMappings => _setupMetadata.Mappings?.BarToBarMappings;

        public string InstanceId
        {
            get => _instanceId;
            set
            {
                if (_instanceId == value)
                    return;
                _instanceId = value;
                RaisePropertyChanged(nameof(InstanceId));
                Validate();
            }
        }

        public AlgoTimeframe SelectedTimeFrame
        {
            get => _selectedTimeFrame;
            set { _selectedTimeFrame = value; RaisePropertyChanged(nameof(SelectedTimeFrame)); }
        }

        public AlgoTimeframe SelectedModelTimeFrame
        {
            get => _selectedModelTimeFrame;
            set { _selectedModelTimeFrame = value; RaisePropertyChanged(nameof(SelectedModelTimeFrame)); }
        }

        public AlgoSymbolConfig MainSymbol
        {
            get => _mainSymbol;
            set { _mainSymbol = value; RaisePropertyChanged(nameof(MainSymbol)); }
        }

        public AlgoMappingInfo SelectedMapping
        {
            get => _selectedMapping;
            set { _selectedMapping = value; RaisePropertyChanged(nameof(SelectedMapping)); }
        }

        public bool AllowTrade
        {
            get => _allowTrade;
            set { _allowTrade = value; RaisePropertyChanged(nameof(AllowTrade)); }
        }

        public bool Isolate
        {
            get => _isolate;
            set { _isolate = value; RaisePropertyChanged(nameof(Isolate)); }
        }

        /// <summary>
        /// Whether a newly added bot is started right away.
        /// </summary>
        public bool RunBot
        {
            get => _runBot;
            set { _runBot = value; RaisePropertyChanged(nameof(RunBot)); }
        }

        public bool IsValid
        {
            get => _isValid;
            private set
            {
                if (_isValid == value)
                    return;
                _isValid = value;
                RaisePropertyChanged(nameof(IsValid));
            }
        }

        /// <summary>
        /// Parameters come first, then inputs, then outputs, and Save keeps this order in
        /// Properties.
        /// </summary>
        private IEnumerable<AlgoPropertySetupViewModel> AllProperties => Parameters.Concat(Inputs).Concat(Outputs);

        public void Reset()
        {
            var context = _setupMetadata.Context;
            // In edit mode the existing id is kept. A new instance gets a generated id, or null
            // when there is no id provider.
            if (!IsEditMode)
                _instanceId = _idProvider?.GeneratePluginId(Plugin.Descriptor);
            SelectedTimeFrame = context?.DefaultTimeFrame ?? AlgoTimeframe.M1;
            SelectedModelTimeFrame = AlgoTimeframe.M1;
            // Takes a clone of the default symbol rather than the shared default object.
            MainSymbol = _setupMetadata.DefaultSymbol?.Clone();
            // The context's default mapping is used only if it is among the available mappings;
            // otherwise the server's default bar-to-bar mapping is used.
            SelectedMapping = FindMapping(context?.DefaultMapping) ?? _setupMetadata.Mappings?.DefaultBarToBarMapping;
            AllowTrade = true;
            Isolate = true;
            RunBot = true;

            foreach (var property in AllProperties)
                property.Reset();

            // The id was written straight to the field, so its change is announced here. Validate
            // then settles IsValid once, after all the children have been reset.
            RaisePropertyChanged(nameof(InstanceId));
            Validate();
        }

        /// <summary>
        /// Properties the config doesn't name keep their defaults.
        /// </summary>
        public void Load(AlgoPluginConfig config)
        {
            if (config == null)
                return;

            // The saved id replaces the current one in both new and edit mode.
            _instanceId = config.InstanceId;
            SelectedTimeFrame = config.Timeframe;
            SelectedModelTimeFrame = config.ModelTimeframe;
            // A config with no symbol, or with a mapping that isn't available, keeps the value
            // Reset set.
            MainSymbol = config.MainSymbol?.Clone() ?? MainSymbol;
            SelectedMapping = FindMapping(config.SelectedMapping) ?? SelectedMapping;
            if (config.Permissions != null)
            {
                AllowTrade = config.Permissions.TradeAllowed;
                Isolate = config.Permissions.Isolated;
            }

            // Property ids must be unique here, or ToDictionary throws.
            var properties = AllProperties.ToDictionary(p => p.Id);
            foreach (var prop in config.Properties ?? new List<AlgoPropertyConfig>())
            {
                // Saved properties with no id, or with an id the plugin no longer declares, are
                // skipped.
                if (prop?.Id != null && properties.TryGetValue(prop.Id, out var property))
                    property.Load(prop);
            }

            RaisePropertyChanged(nameof(InstanceId));
            Validate();
        }

        public AlgoPluginConfig Save()
        {
            // The symbol and mapping key are cloned. Properties whose Save returns null, such as
            // parameters with unparsable text, are left out.
            return new AlgoPluginConfig
            {
                Key = Plugin.Key,
                InstanceId = InstanceId,
                Timeframe = SelectedTimeFrame,
                ModelTimeframe = SelectedModelTimeFrame,
                MainSymbol = MainSymbol?.Clone(),
                SelectedMapping = SelectedMapping?.Key?.Clone(),
                Permissions = new AlgoPluginPermissions { TradeAllowed = AllowTrade, Isolated = Isolate },
                Properties = AllProperties.Select(p => p.Save()).Where(p => p != null).ToList(),
            };
        }

        /// <summary>
        /// A new instance needs an id the server doesn't have yet; the id of an edited one is
        /// fixed.
        /// </summary>
        public void Validate()
        {
            // An id in edit mode always passes. A new id must be non-blank and, if a provider
            // exists, accepted by it: "  " fails, while with no provider any non-blank id passes.
            var isIdValid = IsEditMode || (!string.IsNullOrWhiteSpace(InstanceId) && (_idProvider?.IsValidPluginId(InstanceId) ?? true));
            IsValid = isIdValid && AllProperties.All(p => p.IsValid);
            ValidityChanged?.Invoke();
        }

        public void UpdateLanguage()
        {
            foreach (var property in AllProperties)
                property.UpdateLanguage();
        }

        protected override void OnDispose()
        {
            foreach (var property in AllProperties)
            {
                // Each child is unsubscribed before it is disposed, so no later validity change of
                // that child reaches Validate.
                property.ValidityChanged -= Validate;
                property.Dispose();
            }
            base.OnDispose();
        }

        private AlgoMappingInfo FindMapping(AlgoMappingKey key)
            => key == null ? null : AvailableMappings?.FirstOrDefault(m => key.Equals(m.Key));

        /// <summary>
        /// Bar inputs map the main symbol's bars; double inputs take one value of each bar.
        /// Other inputs (quotes) have no setup.
        /// </summary>
        private AlgoPropertySetupViewModel CreateInput(AlgoInputDescriptor descriptor)
        {
            // Only bar and double series get a setup; any other type returns null and is dropped
            // by the constructor.
            switch (descriptor.DataSeriesBaseTypeFullName)
            {
                case "ZalraVo.Algo.Api.Bar":
                    return new AlgoBarToBarInputSetupViewModel(descriptor, _setupMetadata);
                case "System.Double":
                    return new AlgoBarToDoubleInputSetupViewModel(descriptor, _setupMetadata);
                default:
                    return null;
            }
        }

        private AlgoPropertySetupViewModel CreateOutput(AlgoOutputDescriptor descriptor)
        {
            // Marker series get a marker setup; every other output type is set up as a colored
            // line.
            if (descriptor.DataSeriesBaseTypeFullName == "ZalraVo.Algo.Api.Marker")
                return new AlgoMarkerSeriesOutputSetupViewModel(descriptor, _setupMetadata.Api);
            return new AlgoColoredLineOutputSetupViewModel(descriptor, _setupMetadata.Api);
        }
    }
}
