/*
 * A Binding preset for editable, validated fields. It is two-way, updates the source on every
 * change, reports IDataErrorInfo and INotifyDataErrorInfo errors, and raises Validation.Error
 * events.
 */
using System.Windows.Data;

namespace ZalraVo.Terminal.Misc.Extensions
{
    public class ValidationBinding : Binding
    {
        public ValidationBinding()
        {
            ValidatesOnDataErrors = true;
            ValidatesOnNotifyDataErrors = true;
            NotifyOnValidationError = true;
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            Mode = BindingMode.TwoWay;
        }

        /// <summary>
        /// Sets the same five values as the parameterless constructor, so the two must be changed
        /// together.
        /// </summary>
        public ValidationBinding(string path)
            : base(path)
        {
            ValidatesOnDataErrors = true;
            ValidatesOnNotifyDataErrors = true;
            NotifyOnValidationError = true;
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            Mode = BindingMode.TwoWay;
        }
    }
}
