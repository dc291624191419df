/*
 * Common shape properties on top of IVisibleByPeriod: string guid, name and description, a WPF
 * Media color, width and style enums, and a selection flag.
 */
using System;
using System.Xml.Serialization;
using ZalraVo.Terminal.WPFNevronChart.Model;

namespace ZalraVo.Terminal.WPFNevronChart.Shapes
{
    public interface ICommonProperties : IVisibleByPeriod
    {
        string Guid { get; set; }
        string Name { get; set; }
        string Description { get; set; }

        System.Windows.Media.Color Color { get; set; }
        IndicatorLineWidths Width { get; set; }

        IndicatorLineStyles Style { get; set; }


        bool IsSelected { get; set; }
    }
}
