/*
 * Wraps one indicator line for editing and exposes its enum-valued style fields as ints. It also
 * offers a localized list of set types for the type selector. Marker lines get a two-entry list,
 * and the Type property keeps reads and writes inside that list; other lines get every SetType
 * value. Most setters write the model and raise change for their own property, but Id and Name do
 * not raise change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Settings.Templates;
using WPFLocalizeExtension.Engine;

namespace ZalraVo.Terminal.PagesCollection.Indicators
{
    public class IndicatorLineViewModel : ViewModelBase<IndicatorLine>
    {
        /// <summary>
        /// Shared by every instance, it labels each SetType by looking up its DescriptionAttribute
        /// text as a key in the Strings resource.
        /// </summary>
        private static Func<SetType, string> _setTypeConverter = type => LocalizeDictionary.GetLocalizedString("Strings", type.GetAttributeOfType<DescriptionAttribute>().Description);

        public IndicatorLine Line { get { return Model; } }

        public IndicatorLineViewModel(IndicatorLine line) : base(line)
        {
        }

        public string Id
        {
            get { return Line.Id; }
            set { Line.Id = value; }
        }

        public string Name
        {
            get { return Line.Name; }
            set { Line.Name = value; }
        }
        private List<EnumViewModel<SetType>> _types;

        public SetType Type
        {
            // Marker lines offer only Symbols and Collorize; any other stored type is shown as
            // Symbols while the model keeps its value.
            get { if (IsMarkerLine && !Types.Any(vm => vm.Value == Line.Type)) return SetType.Symbols; return Line.Type; }
            // For marker lines, a value outside the offered list is dropped without touching the
            // model or raising change.
            set { if (IsMarkerLine && !Types.Any(vm => vm.Value == value)) return; Line.Type = value; RaisePropertyChanged(() => Type); }
        }

        public List<EnumViewModel<SetType>> Types
        {
            get
            {
                // The list is built once, on first read, so it reflects IsMarkerLine at that
                // moment.
                if (_types == null)
                {
                    if (IsMarkerLine)
                        _types = new List<SetType>() { SetType.Symbols, SetType.Collorize }.Select(t => new EnumViewModel<SetType>(t, _setTypeConverter)).ToList();
                    else
                        _types = Enum.GetValues(typeof(SetType)).OfType<SetType>().Select(t => new EnumViewModel<SetType>(t, _setTypeConverter)).ToList();
                }
                return _types;
            }
        }
        

        public Color Color
        {
            get { return Line.Color; }
            set { Line.Color = value; RaisePropertyChanged(() => Color); }
        }

        public int Width
        {
            get { return (int)Line.Width; }
            set { Line.Width = (LineWidth)value; RaisePropertyChanged(() => Width); }
        }

        public int Style
        {
            get { return (int)Line.Style; }
            set { Line.Style = (LineStyle)value; RaisePropertyChanged(() => Style); }
        }

        public int Symbol
        {
            // Symbol maps to the line's PointMarker; an int that the enum does not define is still
            // stored by the cast.
            get { return (int)Line.PointShape; }
            set { Line.PointShape = (PointMarker)value; RaisePropertyChanged(() => Symbol); }
        }

        public bool IsMarkerLine
        {
            get { return Line.IsMarkerLine; }
        }

        public int MarkerSize
        {
            get { return (int)Line.MarkerSize; }
            set { Line.MarkerSize = (MarkerSize)value; RaisePropertyChanged(() => MarkerSize); }
        }

        public int WindowId
        {
            get
            {
                // As with levels, a missing window id becomes 0 in the model on first read.
                if (!Line.WindowId.HasValue)
                    Line.WindowId = 0;
                return Line.WindowId.Value;
            }
            set { Line.WindowId = value; RaisePropertyChanged(() => WindowId); }
        }
    }
}
