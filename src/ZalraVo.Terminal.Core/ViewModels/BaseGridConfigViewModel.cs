/*
 * Wraps a GridConfig model to expose its auto-arrange and grid-line flags with change
 * notifications. Setting AutoArrange, even to its current value, runs the LoadColumnWidths hook so
 * subclasses can refresh widths; both width hooks are empty here.
 */
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Configs;

namespace ZalraVo.Terminal.Core.ViewModels
{
	public abstract class BaseGridConfigViewModel<T> : ViewModelBase<T> where T : GridConfig
	{
		protected BaseGridConfigViewModel(T model) : base(model)
		{

		}

		public bool AutoArrange
		{
			get { return Model.AutoArrange; }
			set
			{
				// Reassigning the same value still reloads widths but raises no change
				// notification.
				if (Model.AutoArrange == value)
				{
					LoadColumnWidths();
					return;
				}

				Model.AutoArrange = value;
				if (value)
				{
					Model.Columns.SetAutoArrangeWidths();
				}
				LoadColumnWidths();
				RaisePropertyChanged(nameof(AutoArrange));
			}
		}

		public bool GridLines
		{
			get { return Model.GridLines; }
			set
			{
				if (Model.GridLines == value) return;

				Model.GridLines = value;
				RaisePropertyChanged(nameof(GridLines));
			}
		}

		protected virtual void SaveColumnsWidths()
		{
		}

		protected virtual void LoadColumnWidths()
		{
		}
	}
}
