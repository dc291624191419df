/*
 * Handler receiving a List of strings.
 */
using System.Collections.Generic;

namespace ZalraVo.Terminal.WPFNevronChart.Model
{
    public delegate void StringListHandler(List<string> args);
}
