/*
 * Presents a Split model for display and for the clipboard. The numeric values use
 * invariant-culture strings, and lists are joined with commas. AffectQuoteHistory is derived by
 * Update, which both constructors and OnModelChanged call, so it tracks the current model. When
 * built for one symbol it shows a localized yes or no for that symbol. Without a symbol it lists
 * the affected display names.
 */
using System;
using System.Linq;
using System.Text;
using System.Globalization;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using WPFLocalizeExtension.Engine;
using ZalraVo.Terminal.Misc.ViewModels;
using ZalraVo.Terminal.Core.Interfaces;

namespace ZalraVo.Terminal.Core.ViewModels
{
    public class SplitViewModel : ViewModelBase<Split>, IClipboardSupportable
    {
        private readonly string _symbol;
        private string _affectQuoteHistory;

        public SplitViewModel(Split model)
            : base(model)
        {
            Update();
        }

        /// <summary>
        /// _symbol is readonly, so the choice between per-symbol and list mode is fixed at
        /// construction.
        /// </summary>
        public SplitViewModel(Split model, string symbol)
            : base(model)
        {
            _symbol = symbol;
            Update();
        }

        public override void OnModelChanged(Split oldValue, Split newValue)
        {
            base.OnModelChanged(oldValue, newValue);

            Update();
        }

        public DateTime StartTime { get { return this.Model.StartTime; } }
        public string StartTimeAsString { get { return StartTime.ToString(TimeCommon.DateTimeOutputFormat); } }
        public double FromFactor { get { return this.Model.FromFactor; } }
        public string FromFactorAsString { get { return FromFactor.ToString(CultureInfo.InvariantCulture); } }
        public double ToFactor { get { return this.Model.ToFactor; } }
        public string ToFactorAsString { get { return ToFactor.ToString(CultureInfo.InvariantCulture); } }
        public double Ratio { get { return this.Model.Ratio; } }
        public string RatioAsString { get { return Ratio.ToString(CultureInfo.InvariantCulture); } }
        public string Currencies { get { return string.Join(", ", Model.Currencies); } }
        public string Symbols { get { return string.Join(", ", Model.SymbolDisplayNames); } }

        public string AffectQuoteHistory
        {
            get { return _affectQuoteHistory; }
            set
            {
                // Skips the assignment and the notification when the text is unchanged.
                if (_affectQuoteHistory == value)
                    return;

                _affectQuoteHistory = value;
                RaisePropertyChanged(nameof(AffectQuoteHistory));
            }
        }

        public string Description
        {
            get
            {
                return String.Format(LocalizeDictionary.GetLocalizedString("Strings", "fmtStrSplitDescription"), Ratio);
            }
        }


        /// <summary>
        /// Per-symbol mode answers "no" when the symbol is in SymbolsNotAffectQH and "yes"
        /// otherwise. List mode removes the unaffected names with Except, which also drops
        /// duplicates. For example, names A, B, A, C with B unaffected give "A, C".
        /// </summary>
        public void Update()
        {
            if (_symbol != null)
            {
                AffectQuoteHistory = Model.SymbolsNotAffectQH.Contains(_symbol) ?
                    LocalizeDictionary.GetLocalizedString("Strings", "no") :
                    LocalizeDictionary.GetLocalizedString("Strings", "yes");
            }
            else
            {
                AffectQuoteHistory = string.Join(", ", Model.SymbolDisplayNames.Except(Model.SymbolDisplayNamesNotAffectQH));
            }

            // Raised on every update because Description is computed from Ratio, which may change
            // with a new model.
            RaisePropertyChanged(nameof(Description));
        }

        /// <summary>
        /// Emits eight fields separated by tabs in a fixed column order, with no trailing
        /// separator. The factors and ratio use invariant-culture text, so the decimal separator is
        /// always a dot.
        /// </summary>
        public string ToClipboardString()
        {
            StringBuilder st = new StringBuilder();

            st.Append(StartTimeAsString);
            st.Append("\t");
            st.Append(FromFactorAsString);
            st.Append("\t");
            st.Append(ToFactorAsString);
            st.Append("\t");
            st.Append(RatioAsString);
            st.Append("\t");
            st.Append(Currencies);
            st.Append("\t");
            st.Append(Symbols);
            st.Append("\t");
            st.Append(AffectQuoteHistory);
            st.Append("\t");
            st.Append(Description);

            return st.ToString();
        }
    }
}
