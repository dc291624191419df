/*
 * Handler passing a bot, a LogUpdateAction and the affected AlgoLogRecordInfo records.
 */
using System.Collections.Generic;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.Common.Delegates
{
    public delegate void AlgoBotLogsEventHandler(IAlgoBot bot, LogUpdateAction action, IEnumerable<AlgoLogRecordInfo> records);
}
