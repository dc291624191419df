/*
 * Carries a backtester's new state as one immutable message, set once when it is built.
 */
namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class AlgoBacktesterStateUpdate
    {
        public AlgoBacktesterState NewState { get; }


        public AlgoBacktesterStateUpdate(AlgoBacktesterState newState)
        {
            NewState = newState;
        }
    }
}
