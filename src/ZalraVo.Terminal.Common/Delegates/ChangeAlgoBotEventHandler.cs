using ZalraVo.Terminal.Common.Interfaces;

namespace ZalraVo.Terminal.Common.Delegates
{
    /// <summary>
    /// Represents the method that will handle an change algo bot event
    /// </summary>
    /// <param name="serverModel">Server model</param>
    /// <param name="bot">Bot</param>
    public delegate void ChangeAlgoBotEventHandler(IAlgoServerModel serverModel, IAlgoBot bot);
}
