/*
 * Chooses and builds the edit dialog model that fits a shape template, and reports when the user
 * asks to save. Create tests the template's runtime type against a fixed list and hands it to the
 * matching subclass, whose constructor fills Tabs; the base constructor only sets up an empty tab
 * list and the save command. Executing SaveShapeCommand raises SaveChanges with empty arguments,
 * so a listener must already hold the template it wants to store.
 */
using System;
using System.Collections.ObjectModel;
using DevExpress.Mvvm;
using ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels.TabViewModels;
using ZalraVo.Terminal.Settings.Templates.ShapeTemplates;

namespace ZalraVo.Terminal.PagesCollection.ShapeDialog.ViewModels
{
    public abstract class EditShapeViewModel
    {
        /// <summary>
        /// Created once in the constructor and exposed read-only through SaveShapeCommand; its
        /// can-execute lambda always returns true.
        /// </summary>
        private readonly DelegateCommand _saveShapeCommand;

        /// <summary>
        /// Fallback caption for subclasses that do not override it; the subclasses shown here
        /// return localized text instead.
        /// </summary>
        public virtual string Title => "Edit Shape";

        /// <summary>
        /// Settable so subclass constructors can swap in their own filled collection after the base
        /// constructor runs.
        /// </summary>
        public ObservableCollection<TabItemViewModel> Tabs { get; set; }

        protected EditShapeViewModel(BaseShapeTemplate shape)
        {
            Tabs = new ObservableCollection<TabItemViewModel>();
            _saveShapeCommand = new DelegateCommand(OnSaveShapeCommand, () => true);
        }

        /// <summary>
        /// Returns the edit model for a template by checking types one by one in a fixed order,
        /// where the first match wins.
        /// </summary>
        public static EditShapeViewModel Create(BaseShapeTemplate shape)
        {
            // These `is` checks also match subclasses, so a template deriving from two listed
            // types gets the earlier branch, and a check for a derived type has to come before its
            // base type's check to be reached at all.
            if (shape is VerticalLineTemplate)
            {
                return new EditVerticalLineViewModel((VerticalLineTemplate)shape);
            }
            if (shape is HorizontalLineTemplate)
            {
                return new EditHorizontalLineViewModel((HorizontalLineTemplate)shape);
            }
            if (shape is TrendLineTemplate)
            {
                return new EditTrendLineViewModel((TrendLineTemplate)shape);
            }
            if (shape is TrendLineByAngleTemplate)
            {
                return new EditTrendLineByAngleViewModel((TrendLineByAngleTemplate)shape);
            }
            if (shape is RegressionChannelTemplate)
            {
                return new EditRegressionChannelViewModel((RegressionChannelTemplate)shape);
            }
            if (shape is EquidistantChannelTemplate)
            {
                return new EditEquidistantChannelViewModel((EquidistantChannelTemplate)shape);
            }
            if (shape is StandardDeviationTemplate)
            {
                return new EditStandardDeviationChannelViewModel((StandardDeviationTemplate)shape);
            }
            if (shape is FibonacciChannelTemplate)
            {
                return new EditFibonacciChannelViewModel((FibonacciChannelTemplate)shape);
            }
            if (shape is RectangleTemplate)
            {
                return new EditRectangleViewModel((RectangleTemplate)shape);
            }
            if (shape is TriangleTemplate)
            {
                return new EditTriangleViewModel((TriangleTemplate)shape);
            }
            if (shape is EllipseTemplate)
            {
                return new EditEllipseViewModel((EllipseTemplate)shape);
            }
            if (shape is TextTemplate)
            {
                return new EditTextViewModel((TextTemplate)shape);
            }
            if (shape is LabelTemplate)
            {
                return new EditLabelViewModel((LabelTemplate)shape);
            }
            if (shape is SymbolTemplate)
            {
                return new EditSymbolViewModel((SymbolTemplate)shape);
            }
            if (shape is PriceLabelTemplate)
            {
                return new EditPriceLabelViewModel((PriceLabelTemplate)shape);
            }
            if (shape is FibonacciRetracementTemplate)
            {
                return new EditFibonacciRetracementViewModel((FibonacciRetracementTemplate)shape);
            }
            if (shape is FibonacciTimeZonesTemplate)
            {
                return new EditFibonacciTimeZonesViewModel((FibonacciTimeZonesTemplate)shape);
            }
            if (shape is FibonacciFanTemplate)
            {
                return new EditFibonacciFanViewModel((FibonacciFanTemplate)shape);
            }
            if (shape is FibonacciArcsTemplate)
            {
                return new EditFibonacciArcsViewModel((FibonacciArcsTemplate)shape);
            }
            if (shape is FibonacciExpansionTemplate)
            {
                return new EditFibonacciExpansionViewModel((FibonacciExpansionTemplate)shape);
            }
            // From here the match is on the exact type, so a class deriving from one of these five
            // templates falls through to the exception; a null shape passes every `is` test above
            // and throws NullReferenceException at this GetType call.
            if (shape.GetType() == typeof(GannLineTemplate))
            {
                return new EditGannLineViewModel((GannLineTemplate)shape);
            }
            if (shape.GetType() == typeof(GannFanTemplate))
            {
                return new EditGannFanViewModel((GannFanTemplate)shape);
            }
            if (shape.GetType() == typeof(GannGridTemplate))
            {
                return new EditGannGridViewModel((GannGridTemplate)shape);
            }
            if (shape.GetType() == typeof(CycleLinesTemplate))
            {
                return new EditCycleLinesViewModel((CycleLinesTemplate)shape);
            }
            if (shape.GetType() == typeof(AndrewsPitchforkTemplate))
            {
                return new EditAndrewsPitchforkViewModel((AndrewsPitchforkTemplate)shape);
            }

            // Thrown for any template type not listed above.
            throw new Exception("ObjectTemplate not founded.");
        }

        /// <summary>
        /// Raised through OnSaveChanges with EventArgs.Empty and this view model as sender.
        /// </summary>
        public event EventHandler SaveChanges;

        protected virtual void OnSaveChanges()
        {
            SaveChanges?.Invoke(this, EventArgs.Empty);
        }

        public DelegateCommand SaveShapeCommand => _saveShapeCommand;

        private void OnSaveShapeCommand()
        {
            OnSaveChanges();
        }
    }
}
