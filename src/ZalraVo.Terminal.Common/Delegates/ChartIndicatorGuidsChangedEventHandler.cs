using System.Collections.Generic;

namespace ZalraVo.Terminal.Common.Delegates
{
    /// <summary>
    /// Represents the method that will handle a chart indicator guid change
    /// </summary>
    /// <param name="oldToNewGuidMapping">Dictionary that maps old guid to new one</param>
    public delegate void ChartIndicatorGuidsChangedEventHandler(IReadOnlyDictionary<string, string> oldToNewGuidMapping);
}
