/*
 * Display settings common to algorithm outputs; derived configs pass themselves into the protected
 * copy constructor, which copies these three values before the derived class copies its own.
 */
using System.Windows.Media;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public abstract class AlgoOutputConfig : AlgoPropertyConfig
    {
        public bool IsEnabled { get; set; }

        public Color LineColor { get; set; }

        public int LineThickness { get; set; }


        protected AlgoOutputConfig()
        {
        }

        protected AlgoOutputConfig(AlgoOutputConfig other)
            : base(other)
        {
            IsEnabled = other.IsEnabled;
            LineColor = other.LineColor;
            LineThickness = other.LineThickness;
        }
    }
}
