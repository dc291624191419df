/*
 * Contract whose implementers receive PairBarUpdate values through OnBar.
 */
namespace ZalraVo.Terminal.Common.Interfaces
{
    public interface IBarSubscriber
    {
        void OnBar(PairBarUpdate bar);
    }
}
