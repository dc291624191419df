/*
 * Groups the four toolbar settings objects under one serialized node. The constructor creates all
 * four. LoadDefaults recreates any that are null, for example after loading a file that lacks an
 * element, because deserialization skips the constructor.
 */
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common;

namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class ToolBarsConfig : UIControlConfig
    {
        [DataMember(Name = "Standard")]
        private ToolBarStandardConfig _standard;
        [DataMember(Name = "LinesStudies")]
        private ToolBarLinesStudiesConfig _linesStudies;
        [DataMember(Name = "Periodicity")]
        private ToolBarPeriodicityConfig _periodicity;
        [DataMember(Name = "History")]
        private ToolBarHistoryConfig _history;

        /// <summary>
        /// These getters create nothing and return null until the constructor or LoadDefaults has
        /// set the fields.
        /// </summary>
        public ToolBarStandardConfig Standard => _standard;
        public ToolBarLinesStudiesConfig LinesStudies => _linesStudies;
        public ToolBarPeriodicityConfig Periodicity => _periodicity;
        public ToolBarHistoryConfig History => _history;

        public ToolBarsConfig()
        {
            _standard = new ToolBarStandardConfig();
            _linesStudies = new ToolBarLinesStudiesConfig();
            _periodicity = new ToolBarPeriodicityConfig();
            _history = new ToolBarHistoryConfig();
        }

        internal override void LoadDefaults()
        {
            // Base defaults come first, then each missing child; existing children keep their
            // loaded settings.
            base.LoadDefaults();
            if (_standard == null)
                _standard = new ToolBarStandardConfig();
            if (_linesStudies == null)
                _linesStudies = new ToolBarLinesStudiesConfig();
            if (_periodicity == null)
                _periodicity = new ToolBarPeriodicityConfig();
            if (_history == null)
                _history = new ToolBarHistoryConfig();
        }
    }
}
