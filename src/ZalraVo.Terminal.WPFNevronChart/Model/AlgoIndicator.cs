/*
 * Holds the chart-side state of one plugin-backed indicator: its parameters, inputs, output lines,
 * levels, drawables and per-timeframe visibility flags, all reconciled against a plugin
 * descriptor. Instances come from Load or Create, which register a unique instance id with
 * AlgoAgent before the lists are built from the descriptor. After that, CreateAlgoPluginConfig
 * turns the current settings into a run configuration and Update(AlgoPluginConfig) reads one back.
 * UpdateOutputModel attaches the running plugin's output proxies and ResetOutputModel detaches
 * them. Events from output lines and drawables are re-raised as the indicator's own, and a map
 * from each line's default window to its current window is kept for the drawables. Most updates
 * run under a recursive reader-writer lock, which callers can also take through GetReadLock and
 * GetWriteLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Extensions;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.AlgoCommon.Extensions;
using ZalraVo.Terminal.WPFNevronChart.AlgoIndicators;
using ZalraVo.Terminal.WPFNevronChart.AlgoIndicators.ChartHost;
using ZalraVo.Terminal.WPFNevronChart.Shapes;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public class AlgoIndicator : IVisibleByPeriod
    {
        public const string IndicatorNamePrefix = "Indicator";
        public const string IndicatorNameSeparator = "^";

        /// <summary>
        /// SupportsRecursion lets a thread that already holds this lock enter it again instead of
        /// getting an exception. For example, a thread holding the write lock can still take the
        /// read lock through GetReadLock.
        /// </summary>
        private readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        private AlgoPluginOutputModel _pluginOutputModel;
        /// <summary>
        /// Keyed by an output line's DefaultWindowId, with that line's current WindowId as the
        /// value (0 when it is null). It is filled only by RebuildOutputsWindowIdMapping. It is
        /// read when new lines are created, when drawables ask for a window and when an add-window
        /// request is forwarded.
        /// </summary>
        private readonly Dictionary<int, int> _outputsWindowIdMapping = new Dictionary<int, int>();

        /// <summary>
        /// Holds the id returned by RegisterUniquePluginId, which can differ from the id passed to
        /// Load. It becomes the config InstanceId and the prefix of every output series name, and
        /// Dispose hands it back through UnregisterPluginId.
        /// </summary>
        public string IndGuid { get; internal set; }
        public AlgoPluginDescriptor Descriptor { get; private set; }
        public string Name { get; internal set; }
        /// <summary>
        /// Built on each read from Name plus each parameter's ValueToString in its own parentheses.
        /// For example, Name "MA" with parameter strings "14" and "Close" gives "MA(14)(Close)".
        /// </summary>
        public string Title
        {
            get
            {
                var sb = new StringBuilder();
                AppendTitle(sb);

                return sb.ToString();
            }
        }

        public AlgoPluginKey PluginKey { get; internal set; }
        public string Category { get; internal set; }
        public string Copyright { get; internal set; }
        public string Description { get; internal set; }
        public string UiDisplayName { get; internal set; }
        public AlgoMetadataErrorCode Error { get; internal set; }
        public bool ShowInSeparateWindow { get; internal set; }
        public AlgoUpdateIndicatorTypes UpdateIndicatorType { get; internal set; }
        public int WindowId { get; internal set; }

        /// <summary>
        /// Reconciled in place by UpdateParams rather than replaced, so a parameter whose Id
        /// survives a descriptor refresh keeps the Value it already had.
        /// </summary>
        public List<IndicatorParameterInfo> Parameters { get; internal set; } = new List<IndicatorParameterInfo>();

        public List<IndicatorInputInfo> Inputs { get; internal set; } = new List<IndicatorInputInfo>();

        /// <summary>
        /// The eleven Is...Selected flags all start true. Update(AlgoPluginConfig) forces every one
        /// of them back to true, because a plugin config carries no such flags, and CopyFrom copies
        /// them one by one.
        /// </summary>
        public bool IsS1Selected { get; set; } = true;

        public bool IsS10Selected { get; set; } = true;

        public bool IsM1Selected { get; set; } = true;

        public bool IsM5Selected { get; set; } = true;

        public bool IsM15Selected { get; set; } = true;

        public bool IsM30Selected { get; set; } = true;

        public bool IsH1Selected { get; set; } = true;

        public bool IsH4Selected { get; set; } = true;

        public bool IsDailySelected { get; set; } = true;

        public bool IsWeeklySelected { get; set; } = true;

        public bool IsMonthlySelected { get; set; } = true;

        /// <summary>
        /// Matched to descriptor outputs and config properties by Id. Each line added by
        /// UpdateOutputs is subscribed to three of its events, and Dispose removes those handlers.
        /// </summary>
        public List<AlgoIndicatorLine> OutputLines { get; internal set; } = new List<AlgoIndicatorLine>();

        public List<AlgoIndicatorLevel> Levels { get; internal set; } = new List<AlgoIndicatorLevel>();

        /// <summary>
        /// Created once in the parameterless constructor and never reassigned. It receives
        /// GetMappedOutputWindowId, so it reads window ids from this indicator's mapping.
        /// </summary>
        public AlgoIndicatorDrawables DrawableObjects { get; }

        public event SeriesDataUpdatedHandler SeriesDataUpdated;
        public event ObjectsUpdatedEventHandler DrawableObjectsUpdated;
        public event SeriesDataUpdatedHandler IndicatorAlertActivatedEvent;
        public event ChartIndicatorWindowIdEventHandler IndicatorLineWindowIdChangedEvent;
        public event AddIndicatorWindowEventHandler AddIndicatorWindowEvent;

        /// <summary>
        /// Callers in this class always wrap the returned object in a using block, so the lock is
        /// held for exactly that block's scope.
        /// </summary>
        public IDisposable GetWriteLock()
        {
            return _lock.WriterLock();
        }

        public IDisposable GetReadLock()
        {
            return _lock.ReaderLock();
        }

        /// <summary>
        /// Only wires the drawables to the window-id mapping; every other member keeps its
        /// initializer value until the private constructor or a loader fills it.
        /// </summary>
        internal AlgoIndicator()
        {
            DrawableObjects = new AlgoIndicatorDrawables(GetMappedOutputWindowId);
        }

        /// <summary>
        /// Any exception during setup is logged and swallowed. The caller still receives an
        /// instance, with the members not yet assigned left at their initializer values.
        /// </summary>
        private AlgoIndicator(AlgoPluginKey pluginKey, AlgoPluginDescriptor descriptor, string indicatorName, string indGuid = null)
            :this()
        {
            try
            {
                // Must run before UpdateInternal, because UpdateOutputs builds each series name
                // from IndGuid through GetSeriesName. With indGuid null, the agent picks the id
                // based on the display name.
                AlgoAgent.Instance.RegisterUniquePluginId(indGuid, descriptor.DisplayName, out var uniqueIndGuid);
                IndGuid = uniqueIndGuid;

                ShowInSeparateWindow = false;
                UpdateIndicatorType = AlgoUpdateIndicatorTypes.PerBarClosing;
                WindowId = 0;
                Levels = new List<AlgoIndicatorLevel>();
                PluginKey = pluginKey;

                // Fills metadata, parameters, inputs and output lines from the descriptor. Only
                // after that are the drawables' events subscribed.
                UpdateInternal(descriptor);

                InitDrawableObjects();
            }
            catch (Exception e)
            {
                LoggerClass.Instance.Error(LogSource.UI, $"Error initializing indicator with name '{indicatorName}': {e}");
            }
        }

        /// <summary>
        /// Resolves the plugin key by name when none is given, then asks the agent for the
        /// descriptor. If either lookup fails, a warning is logged and null is returned instead of
        /// an indicator.
        /// </summary>
        public static AlgoIndicator Load(AlgoPluginKey pluginKey, string indicatorName, string indGuid = null)
        {
            pluginKey = pluginKey ?? AlgoAgent.Instance.GetPluginKeyByName(indicatorName);
            var descriptor = pluginKey != null ?
                AlgoAgent.Instance.GetPluginInfo(pluginKey)?.Descriptor
                : null;
            if (descriptor == null)
            {
                LoggerClass.Instance.Warn(LogSource.UI, $"Error finding plugin for indicator with name '{indicatorName}'.");
                return null;
            }

            return new AlgoIndicator(pluginKey, descriptor, indicatorName, indGuid);
        }

        /// <summary>
        /// Uses the descriptor's old-style display name as the name in error logs. No instance id
        /// is passed, so the agent assigns a fresh unique one.
        /// </summary>
        public static AlgoIndicator Create(AlgoPluginKey pluginKey, AlgoPluginDescriptor descriptor)
        {
            return new AlgoIndicator(pluginKey, descriptor, IndicatorExtensions.GetOldDisplayName(descriptor));
        }

        /// <summary>
        /// A null descriptor leaves everything unchanged. This matters for UpdateOutputModel, whose
        /// conditional chain yields null when the model has no info or descriptor.
        /// </summary>
        private void UpdateInternal(AlgoPluginDescriptor descriptor)
        {
            if (descriptor == null)
                return;

            Descriptor = descriptor;
            // Name is the old-style display name, not UiDisplayName. Title and the Name fallback
            // used by CopyFrom both depend on it.
            Name = IndicatorExtensions.GetOldDisplayName(descriptor);
            Category = descriptor.Category;
            Copyright = descriptor.Copyright;
            Description = descriptor.Description;
            UiDisplayName = descriptor.UiDisplayName;
            Error = descriptor.Error;

            UpdateParams(descriptor);
            UpdateInputs(descriptor);
            UpdateOutputs(descriptor);
        }

        /// <summary>
        /// Brings Parameters in line with the descriptor by Id. For example, existing ids {a, b}
        /// and descriptor ids {b, c} leave b with its current Value and refreshed metadata, drop a,
        /// and add c with the descriptor's DefaultValue. A null descriptor list empties Parameters.
        /// </summary>
        private void UpdateParams(AlgoPluginDescriptor descriptor)
        {
            if (Parameters == null)
                Parameters = new List<IndicatorParameterInfo>(descriptor.Parameters?.Count ?? 0);

            if (descriptor.Parameters != null)
            {
                // Walks backwards so RemoveAt does not shift an unvisited element into the index
                // just checked, which would skip it.
                for (var i = Parameters.Count - 1; i >= 0; i--)
                {
                    var prm = Parameters[i];
                    if (!descriptor.Parameters.Any(p => p.Id == prm.Id))
                        Parameters.RemoveAt(i);
                }

                foreach (var parameter in descriptor.Parameters)
                {
                    var indicatorParameter = Parameters.FirstOrDefault(p => p.Id == parameter.Id);
                    if (indicatorParameter == null)
                    {
                        indicatorParameter = new IndicatorParameterInfo
                        {
                            Id = parameter.Id,
                            Name = parameter.DisplayName,
                            ErrorCode = parameter.ErrorCode,
                            DataType = parameter.DataType,
                            Value = parameter.DefaultValue,
                            IsRequired = parameter.IsRequired,
                            IsEnum = parameter.IsEnum,
                            EnumNames = parameter.EnumValues?.ToList(),
                            FileFilters = parameter.FileFilters?.ToList(),
                        };
                        Parameters.Add(indicatorParameter);
                    }
                    else
                    {
                        // Everything except Value is refreshed from the descriptor, so a
                        // user-chosen value survives a metadata change such as a new DataType.
                        // CreateParamConfigs then has to parse it under the new type.
                        indicatorParameter.Name = parameter.DisplayName;
                        indicatorParameter.ErrorCode = parameter.ErrorCode;
                        indicatorParameter.DataType = parameter.DataType;
                        indicatorParameter.IsRequired = parameter.IsRequired;
                        indicatorParameter.IsEnum = parameter.IsEnum;
                        indicatorParameter.EnumNames = parameter.EnumValues?.ToList();
                        indicatorParameter.FileFilters = parameter.FileFilters?.ToList();
                    }
                }
            }
            else
            {
                Parameters.Clear();
            }
        }

        /// <summary>
        /// Same reconciliation as UpdateParams, keyed by Id. New inputs get their defaults from
        /// InitDefault, and existing inputs keep their Reduction while name, error code and base
        /// type are refreshed.
        /// </summary>
        private void UpdateInputs(AlgoPluginDescriptor descriptor)
        {
            if (Inputs == null)
                Inputs = new List<IndicatorInputInfo>(descriptor.Inputs?.Count ?? 0);

            if (descriptor.Inputs != null)
            {
                for (var i = Inputs.Count - 1; i >= 0; i--)
                {
                    var prm = Inputs[i];
                    if (!descriptor.Inputs.Any(p => p.Id == prm.Id))
                        Inputs.RemoveAt(i);
                }

                foreach (var input in descriptor.Inputs)
                {
                    var indicatorInput = Inputs.FirstOrDefault(i => i.Id == input.Id);
                    if (indicatorInput == null)
                    {
                        indicatorInput = new IndicatorInputInfo()
                        {
                            Id = input.Id,
                            Name = input.DisplayName,
                            ErrorCode = input.ErrorCode,
                            DataSeriesBaseType = input.DataSeriesBaseTypeFullName,
                        };
                        // Called after DataSeriesBaseType is set, since the defaults are chosen
                        // for that input object as it stands at this point.
                        indicatorInput.InitDefault();
                        Inputs.Add(indicatorInput);
                    }
                    else
                    {
                        indicatorInput.Name = input.DisplayName;
                        indicatorInput.ErrorCode = input.ErrorCode;
                        indicatorInput.DataSeriesBaseType = input.DataSeriesBaseTypeFullName;
                    }
                }
            }
            else
            {
                Inputs.Clear();
            }
        }

        /// <summary>
        /// Same removal-by-Id and add-or-update pattern as parameters. Unlike parameters and
        /// inputs, a null Outputs list leaves the existing lines as they are.
        /// </summary>
        private void UpdateOutputs(AlgoPluginDescriptor descriptor)
        {
            if (OutputLines == null)
                OutputLines = new List<AlgoIndicatorLine>(descriptor.Outputs?.Count ?? 0);

            if (descriptor.Outputs != null)
            {
                for (var i = OutputLines.Count - 1; i >= 0; i--)
                {
                    var output = OutputLines[i];
                    if (!descriptor.Outputs.Any(o => o.Id == output.Id))
                        OutputLines.RemoveAt(i);
                }

                foreach (var output in descriptor.Outputs)
                {
                    var outputLine = OutputLines.FirstOrDefault(i => i.Id == output.Id);
                    if (outputLine == null)
                    {
                        // The series name is built from IndGuid and the output id, so output lines
                        // created here are named after the registered instance id.
                        outputLine = new AlgoIndicatorLine(output, GetSeriesName(output.Id));
                        outputLine.WindowIdChangedEvent += AlgoIndicatorLine_OnWindowIdChanged;
                        outputLine.SeriesDataUpdated += AlgoIndicatorLine_OnSeriesDataUpdated;
                        outputLine.IndicatorAlertActivatedEvent += AlgoIndicatorLine_OnIndicatorAlertActivated;
                        // Lets a line that reappears after a descriptor change land in the window
                        // its default window was last mapped to. For example, mapping {1 → 3} puts
                        // a new line with DefaultWindowId 1 into window 3.
                        if (_outputsWindowIdMapping.TryGetValue(outputLine.DefaultWindowId, out var mappedWindowId))
                        {
                            outputLine.WindowId = mappedWindowId;
                        }
                        OutputLines.Add(outputLine);
                    }
                    else
                    {
                        outputLine.Update(output);
                    }
                }
            }
        }

        /// <summary>
        /// Stamps the indicator's IndGuid on the line's arguments before forwarding them, so
        /// listeners know which indicator the line belongs to.
        /// </summary>
        private void AlgoIndicatorLine_OnWindowIdChanged(ChartIndicatorWindowIdEventArgs e)
        {
            e.IndicatorGuid = IndGuid;
            IndicatorLineWindowIdChangedEvent?.Invoke(e);

            // Runs after the event has been raised, so handlers of
            // IndicatorLineWindowIdChangedEvent still see the mapping as it was before this
            // change.
            RebuildOutputsWindowIdMapping();
        }

        private void AlgoIndicatorLine_OnSeriesDataUpdated(string seriesName)
        {
            SeriesDataUpdated?.Invoke(seriesName);
        }

        private void AlgoIndicatorLine_OnIndicatorAlertActivated(string triggeredAlerts)
        {
            IndicatorAlertActivatedEvent?.Invoke(triggeredAlerts);
        }

        private void InitDrawableObjects()
        {
            DrawableObjects.DrawableObjectsUpdated += OnDrawableObjectsUpdated;
            DrawableObjects.AddIndicatorWindowEvent += OnAddIndicatorWindowEvent;
        }

        private void OnDrawableObjectsUpdated()
        {
            DrawableObjectsUpdated?.Invoke();
        }

        /// <summary>
        /// Fills the request with every default-window to current-window pair under the read lock.
        /// The outer event is raised after the lock is released.
        /// </summary>
        private void OnAddIndicatorWindowEvent(AddIndicatorWindowEventArgs e)
        {
            using (GetReadLock())
            {
                _outputsWindowIdMapping.ForEach(m => e.TryAddMapping(m.Key, m.Value));
            }

            AddIndicatorWindowEvent?.Invoke(e);
        }

        /// <summary>
        /// A null model is ignored. Otherwise, under the write lock, metadata is refreshed first so
        /// that output lines added by a changed descriptor also get their proxies in this same
        /// call.
        /// </summary>
        public void UpdateOutputModel(AlgoPluginOutputModel pluginOutputModel)
        {
            if (pluginOutputModel == null)
                return;

            using (GetWriteLock())
            {
                _pluginOutputModel = pluginOutputModel;

                UpdateInternal(pluginOutputModel.Info?.Descriptor_?.ToTerminal());

                // Proxies are matched by output line Id. A line with no entry in OutputsById keeps
                // whatever proxy it had before.
                foreach (var outputLine in OutputLines)
                {
                    if (pluginOutputModel.OutputsById.TryGetValue(outputLine.Id, out var outputSeriesProxy))
                        outputLine.UpdateOutputSeriesProxy(outputSeriesProxy);
                }

                DrawableObjects.UpdateProxy(pluginOutputModel.Drawables);
            }
        }

        /// <summary>
        /// Detaches every output line and the drawables from the plugin's proxies by passing null.
        /// The lines themselves and their settings stay in place.
        /// </summary>
        public void ResetOutputModel()
        {
            using (GetWriteLock())
            {
                _pluginOutputModel = null;

                foreach (var outputLine in OutputLines)
                    outputLine.UpdateOutputSeriesProxy(null);

                DrawableObjects.UpdateProxy(null);
            }
        }

        /// <summary>
        /// Takes only the read lock, so several of these refreshes can run alongside each other but
        /// not alongside a writer such as UpdateOutputModel. It refreshes each line's points for
        /// the bar period and then the drawables.
        /// </summary>
        public void UpdateOutputs(BarPeriod barPeriod, StockChartDataModel stockChartDataModel)
        {
            using (GetReadLock())
            {
                if (OutputLines != null)
                {
                    foreach (var line in OutputLines)
                    {
                        line.UpdatePoints(barPeriod);
                    }
                }

                DrawableObjects.UpdateDrawableObjects(barPeriod, stockChartDataModel);
            }
        }

        /// <summary>
        /// The dictionary keys are output line ids. A line with a null Id, or with no entry in the
        /// dictionary, is not touched.
        /// </summary>
        public void InitOutputs(IReadOnlyDictionary<string, List<AlgoOutputPoint>> outputPoints)
        {
            using (GetReadLock())
            {
                if (OutputLines != null)
                {
                    foreach (var line in OutputLines)
                    {
                        if (line.Id != null && outputPoints.TryGetValue(line.Id, out var points))
                        {
                            line.InitPoints(points);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the same text as Title into a caller's builder, letting a caller add the title to
        /// a longer string without building a separate one.
        /// </summary>
        internal void AppendTitle(StringBuilder sb)
        {
            sb.Append(Name);
            foreach (var param in Parameters)
                sb.AppendFormat("({0})", param.ValueToString());
        }

        /// <summary>
        /// Copies user-facing settings from another indicator that may come from a different
        /// descriptor. Lines, parameters and inputs are matched by Id first and by Name when no Id
        /// matches, and entries with no match on either are skipped.
        /// </summary>
        public void CopyFrom(AlgoIndicator fromIndicator)
        {
            if (fromIndicator == null)
                return;

            using (GetWriteLock())
            {
                ShowInSeparateWindow = fromIndicator.ShowInSeparateWindow;
                WindowId = fromIndicator.WindowId;
                UpdateIndicatorType = fromIndicator.UpdateIndicatorType;

                IsS1Selected = fromIndicator.IsS1Selected;
                IsS10Selected = fromIndicator.IsS10Selected;
                IsM1Selected = fromIndicator.IsM1Selected;
                IsM5Selected = fromIndicator.IsM5Selected;
                IsM15Selected = fromIndicator.IsM15Selected;
                IsM30Selected = fromIndicator.IsM30Selected;
                IsH1Selected = fromIndicator.IsH1Selected;
                IsH4Selected = fromIndicator.IsH4Selected;
                IsDailySelected = fromIndicator.IsDailySelected;
                IsWeeklySelected = fromIndicator.IsWeeklySelected;
                IsMonthlySelected = fromIndicator.IsMonthlySelected;

                foreach (var fromLine in fromIndicator.OutputLines)
                    (OutputLines.FirstOrDefault(b => b.Id == fromLine.Id) ?? OutputLines.FirstOrDefault(b => b.Name == fromLine.Name))?.CopyFrom(fromLine);

                // Rebuilt only after the line copies above, so the mapping reflects the window ids
                // just copied from the source lines.
                RebuildOutputsWindowIdMapping();
                // The drawables get a cloned mapping table from the source indicator's drawables,
                // so the two indicators do not share one table.
                DrawableObjects.UpdateDrawablesWindowIdMappings(fromIndicator.DrawableObjects.CloneDrawablesWindowIdMappings());

                foreach (var fromPrm in fromIndicator.Parameters)
                {
                    // The value goes through ConvertToString, so a parameter value arrives here as
                    // text that CreateParamConfigs must parse again under this indicator's
                    // DataType.
                    var prm = Parameters.FirstOrDefault(b => b.Id == fromPrm.Id) ?? Parameters.FirstOrDefault(b => b.Name == fromPrm.Name);
                    if (prm != null)
                        prm.Value = fromPrm.Value?.ConvertToString();
                }

                // Only Reduction is taken from a matched input; its id, name and base type stay as
                // this indicator's descriptor defined them.
                foreach (var fromInput in fromIndicator.Inputs)
                {
                    var input = Inputs.FirstOrDefault(b => b.Id == fromInput.Id) ?? Inputs.FirstOrDefault(b => b.Name == fromInput.Name);
                    if (input != null)
                        input.Reduction = fromInput.Reduction;
                }

                // The old list is emptied before a new one is assigned, so any holder of the
                // previous list reference also sees no levels. Each source level is then copied
                // through the AlgoIndicatorLevel constructor.
                Levels.Clear();
                Levels = new List<AlgoIndicatorLevel>();

                foreach (var level in fromIndicator.Levels)
                {
                    var outputLevel = new AlgoIndicatorLevel(level);
                    Levels.Add(outputLevel);
                }
            }
        }

        /// <summary>
        /// Reads a run configuration back into this indicator's settings. Config entries whose Id
        /// matches no line, parameter or input are ignored, as is a null Properties collection.
        /// </summary>
        public void Update(AlgoPluginConfig pluginConfig)
        {
            if (pluginConfig == null)
                return;

            using (GetWriteLock())
            {
                // For example, Timeframe M5 with ModelTimeframe M5 gives PerBarClosing, while
                // Timeframe M5 with ModelTimeframe Ticks gives RealTick.
                UpdateIndicatorType = pluginConfig.ModelTimeframe == pluginConfig.Timeframe ?
                    AlgoUpdateIndicatorTypes.PerBarClosing : AlgoUpdateIndicatorTypes.RealTick;

                IsS1Selected = true;
                IsS10Selected = true;
                IsM1Selected = true;
                IsM5Selected = true;
                IsM15Selected = true;
                IsM30Selected = true;
                IsH1Selected = true;
                IsH4Selected = true;
                IsDailySelected = true;
                IsWeeklySelected = true;
                IsMonthlySelected = true;

                if (pluginConfig.Properties != null)
                {
                    // OfType splits the mixed Properties list by config class, so each kind is
                    // routed to its own Update overload below.
                    foreach (var outputConfig in pluginConfig.Properties.OfType<AlgoOutputConfig>())
                    {
                        var line = OutputLines.FirstOrDefault(b => b.Id == outputConfig.Id);
                        if (line != null)
                            Update(line, outputConfig);
                    }

                    foreach (var parameterConfig in pluginConfig.Properties.OfType<AlgoParameterConfig>())
                    {
                        var parameter = Parameters.FirstOrDefault(b => b.Id == parameterConfig.Id);
                        if (parameter != null)
                            Update(parameter, parameterConfig);
                    }

                    foreach (var inputConfig in pluginConfig.Properties.OfType<AlgoInputConfig>())
                    {
                        var input = Inputs.FirstOrDefault(b => b.Id == inputConfig.Id);
                        if (input != null)
                            Update(input, inputConfig);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the run configuration under the read lock. PerBarClosing sets ModelTimeframe to
        /// the chart timeframe. Otherwise it is Ticks, which Update reads back as RealTick.
        /// Trading is never allowed.
        /// </summary>
        public AlgoPluginConfig CreateAlgoPluginConfig(string symbol, BarPeriod period, ChartPriceType priceType)
        {
            using (GetReadLock())
            {
                // The same timeframe value is used for Timeframe and, in the PerBarClosing case,
                // for ModelTimeframe.
                var timeframe = period.ToTimeFrames();
                // One symbol config instance serves as MainSymbol and is passed to every input
                // config created below.
                var symbolConfig = new AlgoSymbolConfig
                {
                    Name = symbol, Origin = AlgoSymbolOrigin.Online
                };

                // Key is a clone of PluginKey, or null if there is no key. SelectedMapping is null
                // when the agent has no Mappings.
                return new AlgoPluginConfig()
                {
                    Key = PluginKey?.Clone(),
                    Timeframe = timeframe,
                    ModelTimeframe = UpdateIndicatorType == AlgoUpdateIndicatorTypes.PerBarClosing ? timeframe : AlgoTimeframe.Ticks,
                    MainSymbol = symbolConfig,
                    SelectedMapping = AlgoAgent.Instance.Mappings?.GetBarToBarMappingKeyByNameOrDefault(priceType.GetBarToBarMappingName()),
                    InstanceId = IndGuid,

                    Permissions = new AlgoPluginPermissions()
                    {
                        TradeAllowed = false, Isolated = false
                    },

                    Properties = CreateAlgoPropertyConfigs(symbolConfig, priceType),
                };
            }
        }

        /// <summary>
        /// Joins parameter, input and output configs in that order. Each part returns whatever
        /// entries it could build, so one bad entry drops only itself.
        /// </summary>
        private List<AlgoPropertyConfig> CreateAlgoPropertyConfigs(AlgoSymbolConfig symbolConfig, ChartPriceType priceType)
        {
            return CreateParamConfigs()
                .Concat(CreateInputConfigs(symbolConfig, priceType))
                .Concat(CreateOutputConfigs()).ToList();
        }

        /// <summary>
        /// Builds one typed config per parameter. Enums and strings pass Value through as text;
        /// other types are parsed first, and a value that fails to parse or has an unmatched
        /// DataType is logged at debug level and left out.
        /// </summary>
        private IEnumerable<AlgoPropertyConfig> CreateParamConfigs()
        {
            if(Parameters != null)
            {
                var results = new List<AlgoPropertyConfig>(Parameters.Count);

                foreach (var param in Parameters)
                {
                    // A failure on one parameter is caught and logged here so that the remaining
                    // parameters are still converted.
                    try
                    {
                        // Enum parameters are checked before DataType and sent as the raw Value
                        // string, whatever their DataType says.
                        if (param.IsEnum)
                        {
                            var config = new AlgoEnumParameterConfig
                            {
                                Id = param.Id,
                                Value = param.Value
                            };
                            results.Add(config);
                        }
                        else
                        {
                            // DataType is compared as an exact string, so the nullable cases match
                            // only this exact assembly-qualified form. Any other spelling falls to
                            // the default case.
                            switch (param.DataType)
                            {
                                case "System.Boolean":
                                    // A double is read as TryParseNullableDouble reads it, the
                                    // invariant culture first. For bool, only "True" or "False" in
                                    // any case is accepted, for example "true" gives true and "1"
                                    // fails.
                                    if (bool.TryParse(param.Value, out var boolValue))
                                    {
                                        var config = new AlgoBoolParameterConfig
                                        {
                                            Id = param.Id,
                                            Value = boolValue,
                                        };
                                        results.Add(config);
                                    }
                                    else
                                        LoggerClass.Instance.Debug(LogSource.UI, $"Failed to parse param {param.Name} value '{param.Value}' ({param.DataType}) for {IndGuid}.");
                                    break;
                                case "System.Int32":
                                    // Uses int.TryParse with the current culture and default
                                    // integer style. For example, "-3" gives -3, while "3.0" or ""
                                    // fails and the parameter is left out.
                                    if (int.TryParse(param.Value, out var intValue))
                                    {
                                        var config = new AlgoInt32ParameterConfig
                                        {
                                            Id = param.Id,
                                            Value = intValue,
                                        };
                                        results.Add(config);
                                    }
                                    else
                                        LoggerClass.Instance.Debug(LogSource.UI, $"Failed to parse param {param.Name} value '{param.Value}' ({param.DataType}) for {IndGuid}.");
                                    break;
                                case "System.Nullable`1[[System.Int32, mscorlib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089]]":
                                    if (param.Value.TryParseNullableInt(out var nullableIntValue))
                                    {
                                        var config = new AlgoNullableInt32ParameterConfig
                                        {
                                            Id = param.Id,
                                            Value = nullableIntValue,
                                        };
                                        results.Add(config);
                                    }
                                    else
                                        LoggerClass.Instance.Debug(LogSource.UI, $"Failed to parse param {param.Name} value '{param.Value}' ({param.DataType}) for {IndGuid}.");
                                    break;
                                case "System.Double":
                                    // A successful parse that yields no value is treated as a
                                    // failure here, whereas the nullable double case below passes
                                    // it on as null.
                                    if (param.Value.TryParseNullableDouble(out var doubleValue) && doubleValue.HasValue)
                                    {
                                        var config = new AlgoDoubleParameterConfig
                                        {
                                            Id = param.Id,
                                            Value = doubleValue.Value,
                                        };
                                        results.Add(config);
                                    }
                                    else
                                        LoggerClass.Instance.Debug(LogSource.UI, $"Failed to parse param {param.Name} value '{param.Value}' ({param.DataType}) for {IndGuid}.");
                                    break;
                                case "System.Nullable`1[[System.Double, mscorlib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089]]":
                                    if (param.Value.TryParseNullableDouble(out var nullableDoubleValue))
                                    {
                                        var config = new AlgoNullableDoubleParameterConfig
                                        {
                                            Id = param.Id,
                                            Value = nullableDoubleValue,
                                        };
                                        results.Add(config);
                                    }
                                    else
                                        LoggerClass.Instance.Debug(LogSource.UI, $"Failed to parse param {param.Name} value '{param.Value}' ({param.DataType}) for {IndGuid}.");
                                    break;
                                // The Value is passed through unparsed, including null.
                                case "System.String":
                                    {
                                        var config = new AlgoStringParameterConfig
                                        {
                                            Id = param.Id,
                                            Value = param.Value,
                                        };
                                        results.Add(config);
                                        break;
                                    }
                                // The stored Value is used as FileName without any check that the
                                // file exists.
                                case "ZalraVo.Algo.Api.File":
                                    {
                                        var config = new AlgoFileParameterConfig
                                        {
                                            Id = param.Id,
                                            FileName = param.Value,
                                        };
                                        results.Add(config);
                                        break;
                                    }
                                // Any DataType not listed above produces no config for that
                                // parameter.
                                default:
                                    LoggerClass.Instance.Debug(LogSource.UI, $"Failed to create param config {param.Name} ({param.DataType}) for {IndGuid}.");
                                    break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerClass.Instance.Debug(LogSource.UI, $"Failed to create param configs for {IndGuid}: {ex}");
                    }
                }

                return results;
            }

            return Enumerable.Empty<AlgoPropertyConfig>();
        }

        /// <summary>
        /// Each input becomes a bar-to-double or a bar-to-bar input config on the shared symbol
        /// config. Mapping keys come from the agent's mappings, and are null when Mappings is null.
        /// </summary>
        private IEnumerable<AlgoPropertyConfig> CreateInputConfigs(AlgoSymbolConfig symbolConfig, ChartPriceType priceType)
        {
            if (Inputs != null)
            {
                var results = new List<AlgoPropertyConfig>(Inputs.Count);

                foreach (var input in Inputs)
                {
                    try
                    {
                        // The bar-to-double check comes first, so an input that reports both kinds
                        // is treated as bar-to-double. Only this branch uses the input's
                        // Reduction, through the mapping name for the price type.
                        if (input.IsBarToDoubleReduction)
                        {
                            var config = new AlgoBarToDoubleInputConfig
                            {
                                Id = input.Id,
                                SelectedSymbol = symbolConfig,
                                SelectedMapping = AlgoAgent.Instance.Mappings?.GetBarToDoubleMappingKeyByNameOrDefault(priceType.GetBarToDoubleMappingName(input.Reduction)),
                            };
                            results.Add(config);
                        }
                        else if (input.IsBarToBarReduction)
                        {
                            // The mapping depends only on the price type, the same mapping
                            // CreateAlgoPluginConfig selects for the whole plugin.
                            var config = new AlgoBarToBarInputConfig
                            {
                                Id = input.Id,
                                SelectedSymbol = symbolConfig,
                                SelectedMapping = AlgoAgent.Instance.Mappings?.GetBarToBarMappingKeyByNameOrDefault(priceType.GetBarToBarMappingName()),
                            };
                            results.Add(config);
                        }
                        else
                        {
                            // An input that is neither kind gets no config, and the plugin
                            // receives no entry for that id.
                            LoggerClass.Instance.Debug(LogSource.UI, $"Failed to create input config {input.Name} ({input.DataSeriesBaseType}) for {IndGuid}.");
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerClass.Instance.Debug(LogSource.UI, $"Failed to create input configs for {IndGuid}: {ex}");
                    }
                }

                return results;
            }

            return Enumerable.Empty<AlgoPropertyConfig>();
        }

        /// <summary>
        /// Turns each output line's style into a config. A line whose Type is None is still sent,
        /// but with IsEnabled false, so disabling a line does not remove it from the configuration.
        /// </summary>
        private IEnumerable<AlgoPropertyConfig> CreateOutputConfigs()
        {
            if (OutputLines != null)
            {
                var results = new List<AlgoPropertyConfig>(OutputLines.Count);

                foreach (var line in OutputLines)
                {
                    try
                    {
                        // Only Double and Marker data types produce configs; any other data type
                        // is logged and left out.
                        if (line.DataType == IndicatorOutputDataType.Double)
                        {
                            // Width is cast to int here, and the reverse Update maps the thickness
                            // back with ToChartLineWidths.
                            var config = new AlgoColoredLineOutputConfig
                            {
                                Id = line.Id,
                                IsEnabled = line.Type != IndicatorLineTypes.None,
                                LineColor = line.Color,
                                LineThickness = (int)line.Width,
                                LineStyle = line.Style.ToAlgoLineStyle()
                            };
                            results.Add(config);
                        }
                        else if (line.DataType == IndicatorOutputDataType.Marker)
                        {
                            var config = new AlgoMarkerSeriesOutputConfig
                            {
                                Id = line.Id,
                                IsEnabled = line.Type != IndicatorLineTypes.None,
                                LineColor = line.Color,
                                LineThickness = (int)line.Width,
                                MarkerSize = line.MarkerSize.ToAlgoMarkerSize()
                            };
                            results.Add(config);
                        }
                        else
                        {
                            LoggerClass.Instance.Debug(LogSource.UI, $"Failed to create output config {line.Name} ({line.DataType}) for {IndGuid}.");
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerClass.Instance.Debug(LogSource.UI, $"Failed to create output configs for {IndGuid}: {ex}");
                    }
                }

                return results;
            }

            return Enumerable.Empty<AlgoPropertyConfig>();
        }

        /// <summary>
        /// A disabled config sets Type to None, but an enabled one does not change Type, so a line
        /// already at None stays None. Color and width are always copied.
        /// </summary>
        private static void Update(AlgoIndicatorLine line, AlgoOutputConfig outputConfig)
        {
            if (!outputConfig.IsEnabled)
                line.Type = IndicatorLineTypes.None;
            line.Color = outputConfig.LineColor;
            line.Width = IndicatorExtensions.ToChartLineWidths(outputConfig.LineThickness);

            // Colored-line configs return early, so they never touch MarkerSize, and marker
            // configs never touch Style.
            if (outputConfig is AlgoColoredLineOutputConfig coloredLineOutputConfig)
            {
                line.Style = coloredLineOutputConfig.LineStyle.ToChartLineStyle();
                return;
            }

            if (outputConfig is AlgoMarkerSeriesOutputConfig markerSeriesOutputConfig)
            {
                line.MarkerSize = markerSeriesOutputConfig.MarkerSize.ToIndicatorMarkerSize();
            }
        }

        /// <summary>
        /// The typed config value is stored back as a string, the same form CreateParamConfigs
        /// parses when the next config is built.
        /// </summary>
        private static void Update(IndicatorParameterInfo parameter, AlgoParameterConfig parameterConfig)
        {
            parameter.Value = parameterConfig.ValueObject.ConvertToString();
        }

        /// <summary>
        /// Only bar-to-double inputs are updated. Their Reduction is recovered from the selected
        /// mapping's display name; bar-to-bar inputs and configs without a mapping leave the input
        /// unchanged.
        /// </summary>
        private static void Update(IndicatorInputInfo input, AlgoInputConfig inputConfig)
        {
            if (input.IsBarToDoubleReduction)
            {
                if (inputConfig is AlgoBarToDoubleInputConfig barDoubleInputConfig && barDoubleInputConfig.SelectedMapping != null)
                {
                    var reduction = AlgoAgent.Instance.Mappings.GetBarToDoubleMappingInfo(barDoubleInputConfig.SelectedMapping).DisplayName.GetSecondaryReductionName();
                    // An empty or null reduction name keeps the Reduction the input already had.
                    if (!string.IsNullOrEmpty(reduction))
                        input.Reduction = reduction;
                }
            }
        }

        /// <summary>
        /// Rebuilds the mapping from scratch. Going from the last line to the first with a contains
        /// check means that when lines share a DefaultWindowId, the last one in the list wins. For
        /// example, [A(1→3), B(1→5)] gives {1 → 5}.
        /// </summary>
        private void RebuildOutputsWindowIdMapping()
        {
            _outputsWindowIdMapping.Clear();
            if (OutputLines != null)
            {
                for (var i = OutputLines.Count - 1; i >= 0; i--)
                {
                    var line = OutputLines[i];
                    if (!_outputsWindowIdMapping.ContainsKey(line.DefaultWindowId))
                    {
                        // A line with no WindowId maps its default window to 0.
                        _outputsWindowIdMapping[line.DefaultWindowId] = line.WindowId ?? 0;
                    }
                }
            }

            // Lets the drawables re-read their windows through GetMappedOutputWindowId now that
            // the mapping has changed.
            DrawableObjects.UpdateWindowIds();
        }

        /// <summary>
        /// Returns null for a default window id that is not in the mapping, leaving the drawable to
        /// decide what that means.
        /// </summary>
        private int? GetMappedOutputWindowId(int windowId)
        {
            if (_outputsWindowIdMapping.TryGetValue(windowId, out var mappedWindowId))
            {
                return mappedWindowId;
            }

            return null;
        }

        /// <summary>
        /// Depends on IndGuid being set before output lines are created, which is why the
        /// constructor registers the id first.
        /// </summary>
        private string GetSeriesName(string outputId)
        {
            return IndicatorExtensions.GetIndicatorSeriesName(IndGuid, outputId);
        }

        /// <summary>
        /// Releases the instance id first, then under the write lock empties the lists and detaches
        /// every event and proxy. Any exception is logged at debug level and not rethrown.
        /// </summary>
        public void Dispose()
        {
            try
            {
                AlgoAgent.Instance.UnregisterPluginId(IndGuid);
                using (GetWriteLock())
                {
                    Parameters?.Clear();
                    Inputs?.Clear();
                    Levels?.Clear();

                    // Handlers are removed and proxies set to null before the list is cleared;
                    // afterwards the lines are no longer reachable from here.
                    if (OutputLines != null)
                    {
                        foreach (var line in OutputLines)
                        {
                            line.WindowIdChangedEvent -= AlgoIndicatorLine_OnWindowIdChanged;
                            line.SeriesDataUpdated -= AlgoIndicatorLine_OnSeriesDataUpdated;
                            line.IndicatorAlertActivatedEvent -= AlgoIndicatorLine_OnIndicatorAlertActivated;
                            line.UpdateOutputSeriesProxy(null);
                        }
                        OutputLines.Clear();
                    }

                    DrawableObjects.DrawableObjectsUpdated -= OnDrawableObjectsUpdated;
                    DrawableObjects.AddIndicatorWindowEvent -= OnAddIndicatorWindowEvent;

                    // The drawables lose their proxy and contents before being disposed, and their
                    // events are unhooked first so no update reaches this indicator during
                    // teardown.
                    DrawableObjects.UpdateProxy(null);
                    DrawableObjects.Clear();
                    DrawableObjects.Dispose();

                    _pluginOutputModel = null;
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.UI, $"Exception occurred while disposing indicator: {ex}");
            }
        }

        /// <summary>
        /// True when any output line has a WindowId set. A null OutputLines gives false through the
        /// comparison with true.
        /// </summary>
        public bool HasNewOutputs
        {
            get
            {
                return OutputLines?.Any(line => line.WindowId != null) == true;
            }
        }

        /// <summary>
        /// Same test as HasNewOutputs, applied to levels.
        /// </summary>
        public bool HasNewLevels
        {
            get
            {
                return Levels?.Any(level => level.WindowId != null) == true;
            }
        }

        /// <summary>
        /// Routes the alert to the output line whose Id matches the alert's LineId. With no
        /// matching line, nothing happens.
        /// </summary>
        internal void AddReplaceAlert(Alert alert)
        {
            using (GetWriteLock())
            {
                var outputLine = OutputLines?.FirstOrDefault(z => z.Id == alert.AlertChartIndicatorChange.LineId);

                outputLine?.AddReplaceAlert(alert);
            }
        }

        /// <summary>
        /// Finds the line by the chart alert's LineId and removes the alert there. An alert for an
        /// unknown line is ignored.
        /// </summary>
        internal void RemoveAlert(ChartAlert chartAlert)
        {
            using (GetWriteLock())
            {
                var outputLine = OutputLines?.FirstOrDefault(z => z.Id == chartAlert.LineId);

                outputLine?.RemoveAlert(chartAlert);

            }
        }

        /// <summary>
        /// Empties each line's Alerts collection directly under the write lock. Lines with a null
        /// collection are skipped.
        /// </summary>
        internal void ClearAllAlerts()
        {
            using (GetWriteLock())
            {
                if (OutputLines != null)
                    foreach (var line in OutputLines)
                    {
                        line.Alerts?.Clear();
                    }
            }
        }
    }
}
