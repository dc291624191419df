/*
 * View model for the dialog that edits one chart indicator template, binding its lines, levels,
 * parameters and inputs to editable child view models. The constructor wraps each model item in a
 * child view model, fills in missing window ids on lines and levels, and pads the list of target
 * windows when the position may be chosen. Level commands and the input load command change both
 * the model and the bound view-model collections together, so the two stay in step. The save
 * command only raises SaveChanges. It is enabled only while every child view model and the dialog
 * itself report no validation error.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using MessageBox = System.Windows.Forms.MessageBox;
using System.Collections.ObjectModel;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Misc.Extensions;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.PagesCollection.Indicators.Parameters;
using ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels;
using ZalraVo.Terminal.Settings.Configs;
using ZalraVo.Terminal.Settings.Templates;
using ZalraVo.Terminal.Common.Xml;
using ZalraVo.Terminal.Logger;
using ZalraVo.Terminal.WPFNevronChart;
using ZalraVo.Terminal.WPFNevronChart.AlgoIndicators;
using ZalraVo.Terminal.WPFNevronChart.Model;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.Indicators
{
    /// <summary>
    /// Wraps the indicator template exposed as Model. It implements IErrorInfo so that
    /// ValidateWindowCommand can set its HasError flag.
    /// </summary>
    internal class EditIndicatorViewModel : ViewModelBase<Settings.Templates.Indicator>, IErrorInfo, IDataErrorInfo
    {
        #region Parameters

        /// <summary>
        /// Holds parameter view models first and input view models after them, in the order the
        /// constructor adds them; IsInputsTabValid checks this whole list.
        /// </summary>
        private readonly ObservableCollection<ParameterViewModel> _parameters = new ObservableCollection<ParameterViewModel>();
        private readonly ObservableCollection<IndicatorLineViewModel> _lines = new ObservableCollection<IndicatorLineViewModel>();
        private readonly ObservableCollection<IndicatorLevelViewModel> _levels = new ObservableCollection<IndicatorLevelViewModel>();

        private string _title;

        /// <summary>
        /// Windows offered as targets for lines and levels: the chart's existing windows, then new
        /// placeholder windows when position choice is allowed.
        /// </summary>
        private ObservableCollection<Settings.Templates.IndicatorWindow> _indicatorWindows = new ObservableCollection<IndicatorWindow>();

        private bool _isChoosePositionAllowed;

        private AlgoPackageInfo _algoPackageInfo;

        #endregion


        public EditIndicatorViewModel(Settings.Templates.Indicator indicator,
            Settings.Templates.IndicatorWindows windows, bool isChoosePositionAllowed)
            : base(indicator)
        {
            IsChoosePositionAllowed = isChoosePositionAllowed;
            // The localized title template receives the indicator name as its only format
            // argument.
            Title = string.Format(LocalizeDictionary.GetLocalizedString("Strings", "editIndicatorTitle", null), indicator.Name);
            MetadataError = indicator.Error;

           
            // A null window list is treated as empty, so only placeholder windows can appear.
            if (windows != null)
            {
                foreach (var window in windows)
                {
                    _indicatorWindows.Add(window);
                }
                
            }

            // Pads the list so that window ids up to 5 exist: with 2 existing windows, ids 2, 3, 4
            // and 5 are added as new windows, for 6 in all; with 6 or more, nothing is added.
            if (isChoosePositionAllowed)
            {
                for (var i = _indicatorWindows.Count; i <= 5; i++)
                {
                    var indicatorWindow = new Settings.Templates.IndicatorWindow
                    {
                        WindowId = i,
                        IsNewWindow = true,
                    };

                    _indicatorWindows.Add(indicatorWindow);
                }

            }
        


            // Lines without a window id are assigned one in the model before they are wrapped.
            // They get the indicator's own window id when it shows in a separate window, otherwise
            // 0.
            foreach (var line in Indicator.Lines)
            {
                if (!line.WindowId.HasValue)
                    line.WindowId = indicator.ShowInSeparateWindow ? indicator.WindowId : 0;

                	_lines.Add(new IndicatorLineViewModel(line));



            }

            // Parameters are added before inputs. CreateParameterViewModel always returns a view
            // model, invalid ones included.
            foreach (var param in Indicator.Parameters)
                _parameters.Add(CreateParameterViewModel(param));

            var possibleDoubleParameters = AlgoAgent.Instance.BarToDoubleReductions.ToList();

            foreach (var input in Indicator.Inputs)
            {
                // CreateInputViewModel returns null for bar-typed inputs, which therefore get no
                // editor.
                var vm = CreateInputViewModel(input);
                if (vm != null)
                    _parameters.Add(vm);
            }

            // Levels get the same window-id fallback as lines, written back to the model.
            foreach (var level in Indicator.Levels)
            {
                if (!level.WindowId.HasValue)
                    level.WindowId = indicator.ShowInSeparateWindow ? indicator.WindowId : 0;

                _levels.Add(new IndicatorLevelViewModel(level));
            }

            VisualizationViewModel = new VisualizationTabViewModel(indicator);

            // The save command's can-execute reads IsWindowValid, so saving stays disabled while
            // any validation error or metadata error is present.
            _saveIndicatorCommand = new DelegateCommand(OnSaveIndicatorCommand, () => IsWindowValid);
            _addLevelCommand = new DelegateCommand(OnAddLevelCommand, () => true);
            _removeLevelCommand = new DelegateCommand(OnRemoveLevelCommand, () => SelectedLevelItem != null);
            _loadInputParametersCommand = new DelegateCommand(OnLoadInputParametersCommand, () => true);
            _saveInputParametersCommand = new DelegateCommand(OnSaveInputParametersCommand, () => IsInputsTabValid);
            _validateWindowCommand = new DelegateCommand<ValidationErrorEventArgs>(OnValidateWindowCommand, e => true);

            // Runs last so that the PackagePathInfo change notification fires after the view model
            // is fully built.
            InitPackageInfo();
        }


        #region Properties

        public Settings.Templates.Indicator Indicator => Model;

        public ObservableCollection<ParameterViewModel> Parameters => _parameters;

        public ObservableCollection<IndicatorLineViewModel> Lines => _lines;

        public ObservableCollection<IndicatorLevelViewModel> Levels => _levels;

        public string Title
        {
            get => _title;
            set { _title = value; }
        }

        public AlgoMetadataErrorCode MetadataError { get; }

        /// <summary>
        /// A metadata error reported by the indicator itself blocks saving through IsWindowValid.
        /// </summary>
        public bool HasMetadataError => MetadataError != AlgoMetadataErrorCode.NoMetadataError;

        /// <summary>
        /// The localized text is looked up with the Description attribute of the error code as its
        /// key.
        /// </summary>
        public string MetadataErrorStr => LocalizeDictionary.GetLocalizedString("Strings", EnumHelper.GetAttributeOfType<DescriptionAttribute>(MetadataError).Description, null);

        /// <summary>
        /// Set by OnValidateWindowCommand when a bound element whose data context is this view
        /// model gains or loses a validation error.
        /// </summary>
        public bool HasError { get; set; }

        public ObservableCollection<Settings.Templates.IndicatorWindow> IndicatorWindows
        {
            get { return _indicatorWindows; }
            set { }
        }

        /// <summary>
        /// Rebuilt on every read: the names of UpdateIndicatorTypes in Enum.GetNames order, each
        /// replaced by its localized string.
        /// </summary>
        public string[] ArrUpdateIndicatorTime
        {
            get
            {
                var array = Enum.GetNames(typeof(UpdateIndicatorTypes));
                for (var i = 0; i < array.Length; i++)
                {
                    array[i] = LocalizeDictionary.GetLocalizedString("Strings", array[i], null);
                }

                return array;
            }
        }

        public string UpdateIndicatorTime
        {
            get { return LocalizeDictionary.GetLocalizedString("Strings", Indicator.UpdateIndicatorType.ToString(), null); }
            // Maps a localized display string back to the enum by its position in
            // ArrUpdateIndicatorTime. The position is cast straight to the enum, which matches
            // only when the members are numbered 0, 1, 2 in order. A string that matches no entry
            // leaves the model unchanged.
            set
            {
                for (var i = 0; i < ArrUpdateIndicatorTime.Length; i++)
                {
                    if (value == ArrUpdateIndicatorTime[i])
                    {
                        Indicator.UpdateIndicatorType = (UpdateIndicatorTypes)i;
                        return;
                    }
                }
            }
        }

        public bool IsChoosePositionAllowed
        {
            get => _isChoosePositionAllowed;
            set
            {
                _isChoosePositionAllowed = value;
                RaisePropertyChanged(nameof(IsChoosePositionAllowed));
            }
        }

        public string IndicatorGuid => Indicator.Guid;

        public string Name => Indicator.Name;

        public string UiDisplayName => Indicator.UiDisplayName;

        public string Description => Indicator.Description;

        public bool HasDescription => !string.IsNullOrEmpty(Indicator.Description);

        public string Copyright => Indicator.Copyright;

        public bool HasCopyright => !string.IsNullOrEmpty(Indicator.Copyright);

        /// <summary>
        /// Empty when the indicator has no known package or the package has no file path; otherwise
        /// the path goes into a localized format string.
        /// </summary>
        public string PackagePathInfo
        {
            get
            {
                if (!string.IsNullOrEmpty(_algoPackageInfo?.Identity?.FilePath))
                    return string.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrPackagePath", null), _algoPackageInfo?.Identity?.FilePath);
                else return String.Empty;
            }
        }

        #endregion


        #region Commands

        private readonly DelegateCommand _addLevelCommand;

        public DelegateCommand AddLevelCommand => _addLevelCommand;

        /// <summary>
        /// Picks the first free name of the form LevelN. If Level1 and Level2 exist, the loop tries
        /// 1, then 2, then stops at 3 and adds Level3. The new level goes into the model list and
        /// the bound collection together.
        /// </summary>
        public void OnAddLevelCommand()
        {
            var currentLevel = 0;
            string name;

            do
            {
                name = "Level" + ++currentLevel;

            } while (Indicator.Levels.Exists(l => l.Name == "Level" + currentLevel));

            var newLevel = new IndicatorLevel { Name = name };
            Indicator.Levels.Add(newLevel);
            Levels.Add(new IndicatorLevelViewModel(newLevel));
        }

        private readonly DelegateCommand _removeLevelCommand;

        public DelegateCommand RemoveLevelCommand => _removeLevelCommand;
        /// <summary>
        /// Only reachable with a selected level, per the command's can-execute. The model item is
        /// removed first, through the selected view model's Model, and then the view model itself
        /// is removed.
        /// </summary>
        public void OnRemoveLevelCommand()
        {
            Indicator.Levels.Remove(SelectedLevelItem.Model);
            Levels.Remove(SelectedLevelItem);
        }

        private IndicatorLevelViewModel _selectedLevelItem;

        public IndicatorLevelViewModel SelectedLevelItem
        {
            get => _selectedLevelItem;
            set
            {
                _selectedLevelItem = value;
                RaisePropertyChanged(nameof(SelectedLevelItem));
            }
        }

        private readonly DelegateCommand _loadInputParametersCommand;

        public DelegateCommand LoadInputParametersCommand => _loadInputParametersCommand;

        /// <summary>
        /// Loads saved parameter and input values from an XML file into the current editors.
        /// Nothing changes if the dialog is cancelled.
        /// </summary>
        public void OnLoadInputParametersCommand()
        {
            var openFileDialog = new OpenFileDialog
            {
                InitialDirectory = Config.IndicatorsInputsDirectory,
                Title = LocalizeDictionary.GetLocalizedString("Strings", "loadIndicatorInputs", Config.Instance.CurrentCulture),
                CheckFileExists = false,
                CheckPathExists = true,
                DefaultExt = ".xml",
                Filter = LocalizeDictionary.GetLocalizedString("Strings", "xmlFilter", Config.Instance.CurrentCulture),
                FilterIndex = 0,
                RestoreDirectory = true,
            };

            if (openFileDialog.ShowDialog() != DialogResult.OK)
                return;

            List<IndicatorParameter> parameters = null;
            List<IndicatorInput> inputs = null;

            // The file is first read as the combined parameters-and-inputs format. If that throws,
            // it is read again as a parameters-only list. If both fail, an error box is shown and
            // the method returns without changing any value.
            try
            {
                var inputParams = DataContractXmlSerializer<IndicatorInputParameters>.Deserialize(openFileDialog.FileName);
                parameters = inputParams?.Parameters;
                inputs = inputParams?.Inputs;
            }
            catch
            {
                try
                {
                    var indicatorParams = DataContractXmlSerializer<IndicatorParameters>.Deserialize(openFileDialog.FileName);
                    parameters = indicatorParams?.ToList();
                }
                catch
                {
                    MessageBox.Show(LocalizeDictionary.GetLocalizedString("Strings", "serializationException", Config.Instance.CurrentCulture), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            if (parameters != null)
            {
                // Each parameter editor is matched to a saved entry by Id first and by Name only
                // when no Id matches. Editors without a match keep their current value.
                foreach (var param in Parameters)
                {
                    if (param is IndicatorParameterViewModel indicatorParameterVm)
                    {
                        var paramFromList = parameters
                            .FirstOrDefault(p => p.Id == indicatorParameterVm.Id) ??
                                            parameters.FirstOrDefault(p => p.Name == indicatorParameterVm.Name);
                        if (paramFromList != null)
                        {
                            // A value that fails to apply is skipped so that the remaining
                            // parameters still load.
                            try
                            {
                                indicatorParameterVm.UpdateValue(paramFromList.Value);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }

            // Inputs are matched the same way, by Id then Name, and take the saved reduction.
            // Files in the parameters-only format leave inputs untouched because inputs stays
            // null.
            if (inputs != null)
            {
                foreach (var param in Parameters)
                {
                    if (param is IndicatorInputViewModel indicatorInputVm)
                    {
                        var inputFromList = inputs
                                                .FirstOrDefault(p => p.Id == indicatorInputVm.Id) ??
                                            inputs.FirstOrDefault(p => p.Name == indicatorInputVm.Name);
                        if (inputFromList != null)
                        {
                            try
                            {
                                indicatorInputVm.Update(inputFromList.Reduction);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
        }

        private readonly DelegateCommand _saveIndicatorCommand;
        public event EventHandler SaveChanges;

        protected virtual void OnSaveChanges()
        {
            SaveChanges?.Invoke(this, EventArgs.Empty);
        }

        public DelegateCommand SaveIndicatorCommand => _saveIndicatorCommand;

        /// <summary>
        /// Saving does nothing here beyond raising SaveChanges.
        /// </summary>
        private void OnSaveIndicatorCommand()
        {
            OnSaveChanges();
        }

        private DelegateCommand _saveInputParametersCommand;

        public DelegateCommand SaveInputParametersCommand => _saveInputParametersCommand;

        public void OnSaveInputParametersCommand()
        {
            // Derives a default file name from the indicator name, replacing spaces with '-' and
            // '/' with '_'. For example, "Fast MA/Close" becomes "Fast-MA_Close", offered as
            // "Fast-MA_Close_Inputs".
            string indicatorFileName = Indicator.Name.Replace(" ", "-").Replace("/", "_");

            // The inputs directory is created before the dialog is shown, since it is used as the
            // dialog's initial directory.
            Config.CreateDirectoryIfNotExists(Config.IndicatorsInputsDirectory);

            var saveFileDialog = new SaveFileDialog
            {
                InitialDirectory = Config.IndicatorsInputsDirectory,

                Title = LocalizeDictionary.GetLocalizedString("Strings", "saveIndicatorInputs", Config.Instance.CurrentCulture),
                CheckFileExists = false,
                CheckPathExists = true,
                DefaultExt = ".xml",
                Filter = LocalizeDictionary.GetLocalizedString("Strings", "xmlFilter", Config.Instance.CurrentCulture),
                FilterIndex = 0,
                FileName = indicatorFileName + "_Inputs",
                RestoreDirectory = true,
            };

            // The suggested name is passed through GetUniqueFileName together with the directory
            // and the .xml extension before the dialog opens.
            saveFileDialog.FileName = FileExtensions.GetUniqueFileName(saveFileDialog.InitialDirectory,
                saveFileDialog.FileName, saveFileDialog.DefaultExt);

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Values are taken from the model's Parameters and Inputs lists, not from the
                // editor view models. Only what the editors have already written to the model is
                // saved.
                var inputsAndParameters = new IndicatorInputParameters(Indicator.Parameters, Indicator.Inputs);

                try
                {
                    DataContractXmlSerializer<IndicatorInputParameters>.Serialize(inputsAndParameters,
                        saveFileDialog.FileName);
                }
                catch (Exception e)
                {
                    // A serialization failure is logged at debug level and then reported to the
                    // user. The dialog stays open.
                    LoggerClass.Instance.Debug(LogSource.Indicator, e.ToString());
                    MessageBox.Show(LocalizeDictionary.GetLocalizedString("Strings", "serializationException", Config.Instance.CurrentCulture), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private DelegateCommand<ValidationErrorEventArgs> _validateWindowCommand;

        public DelegateCommand<ValidationErrorEventArgs> ValidateWindowCommand => _validateWindowCommand;

        /// <summary>
        /// Handles validation error events from the view. The source element's current error state
        /// is copied into whichever IErrorInfo it is bound to: this view model, a level or a
        /// parameter. Sources that are not FrameworkElements, or that are bound to other objects,
        /// are ignored.
        /// </summary>
        public void OnValidateWindowCommand(ValidationErrorEventArgs args)
        {
            var element = args?.Source as FrameworkElement;

            if (element?.DataContext is IErrorInfo errorInfo)
            {
                errorInfo.HasError = Validation.GetHasError(element);
            }
        }

        /// <summary>
        /// Combines every validity source: indicator metadata, each level, each parameter and
        /// input, and this view model's own HasError flag.
        /// </summary>
        public bool IsWindowValid => !HasMetadataError && IsLevelTabValid && IsInputsTabValid && !HasError;

        public bool IsLevelTabValid => !Levels.Any(l => l.HasError);

        public bool IsInputsTabValid => !Parameters.Any(p => p.HasError);

        private ObservableCollection<string> _markerSizes;

        /// <summary>
        /// Built on first read and then cached. It holds one localized description per
        /// IndicatorMarkerSizes value, in Enum.GetValues order.
        /// </summary>
        public ObservableCollection<string> MarkerSizes
        {
            get
            {
                if (_markerSizes == null)
                {
                    var markerSizes = new List<string>();

                    foreach (var ms in Enum.GetValues(typeof(IndicatorMarkerSizes)).Cast<IndicatorMarkerSizes>().ToArray())
                    {
                        markerSizes.Add(LocalizeDictionary.GetLocalizedString("Strings", EnumHelper.GetAttributeOfType<DescriptionAttribute>(ms).Description, null));
                    }

                    _markerSizes = new ObservableCollection<string>(markerSizes);
                }
                return _markerSizes;
            }
        }

        public VisualizationTabViewModel VisualizationViewModel { get; }


        #endregion


        /// <summary>
        /// Chooses an editor by metadata and data type. The checks run in order, so a metadata
        /// error wins over any type. The color enum is tested before the general enum case, or it
        /// would get the plain enum editor.
        /// </summary>
        private ParameterViewModel CreateParameterViewModel(IndicatorParameter parameter)
        {
            if (parameter.MetadataError != AlgoPropertyErrorCode.NoPropertyError)
                return new IndicatorParameterViewModel.Invalid(parameter, parameter.MetadataError);

            if (parameter.IsEnum && parameter.DataType == "ZalraVo.Algo.Api.Colors")
                return new IndicatorColorParameterViewModel(parameter);

            if (parameter.IsEnum)
                return new IndicatorEnumParameterViewModel(parameter);

            if (parameter.DataType == "System.Boolean")
                return new IndicatorBoolParameterViewModel(parameter);

            if (parameter.DataType == "System.Int32")
                return new IndicatorIntParameterViewModel(parameter);

            // The nullable types are compared by their full assembly-qualified type name strings,
            // so only this exact form matches.
            if (parameter.DataType == "System.Nullable`1[[System.Int32, mscorlib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089]]")
                return new IndicatorNullableIntParameterViewModel(parameter);

            if (parameter.DataType == "System.Double")
                return new IndicatorDoubleParameterViewModel(parameter);

            if (parameter.DataType == "System.Nullable`1[[System.Double, mscorlib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089]]")
                return new IndicatorNullableDoubleParameterViewModel(parameter);

            if (parameter.DataType == "System.String")
                return new IndicatorStringParameterViewModel(parameter);

            if (parameter.DataType == "ZalraVo.Algo.Api.File")
                return new IndicatorFileParameterViewModel(parameter);

            // Any data type not listed above gets an invalid editor carrying
            // UnsupportedParameterType rather than being dropped.
            return new IndicatorParameterViewModel.Invalid(parameter, Algo.Setup.ErrorMessageCode.UnsupportedParameterType);
        }

        /// <summary>
        /// Returns null for bar-series inputs, which the constructor skips. Double-series inputs
        /// get the current list of bar-to-double reductions to choose from. Other series types, and
        /// inputs with a metadata error, get invalid view models.
        /// </summary>
        private IndicatorInputViewModel CreateInputViewModel(IndicatorInput input)
        {
            if (input.MetadataError != AlgoPropertyErrorCode.NoPropertyError)
                return new IndicatorInputViewModel.Invalid(input, input.MetadataError);

            if (input.DataSeriesBaseType == "System.Double")
                return new IndicatorInputViewModel(input, AlgoAgent.Instance.BarToDoubleReductions.ToList());

            if (input.DataSeriesBaseType == "ZalraVo.Algo.Api.Bar")
                return null;

            return new IndicatorInputViewModel.Invalid(input, Algo.Setup.ErrorMessageCode.UnsupportedInputType);
        }

        private void InitPackageInfo()
        {
            // Prefers PluginKeyV2 and falls back to PluginKey only when PluginKeyV2 is null.
            var indicatorPluginKey = (Indicator.PluginKeyV2?.ToChartMdl() ?? Indicator.PluginKey?.ToChartMdl());

            // Without a package id the package info is cleared, so PackagePathInfo returns an
            // empty string.
            if (indicatorPluginKey?.PackageId != null)
                _algoPackageInfo = AlgoAgent.Instance.PackageStorage.Packages.GetValueOrDefault(indicatorPluginKey.PackageId);
            else
                _algoPackageInfo = null;

            RaisePropertyChanged(nameof(PackagePathInfo));
        }

        #region IErrorInfo Members

        public string Error { get; private set; }

        /// <summary>
        /// Always returns null, so no per-property error text is reported through IDataErrorInfo.
        /// Validation state reaches the view model through HasError instead.
        /// </summary>
        public string this[string columnName] => null;

        #endregion Members
    }
}
