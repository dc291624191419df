/*
 * Three balance check outcomes; Ok is declared first, so it is the default.
 */
namespace ZalraVo.Terminal.PagesCollection.Shared
{
    public enum AvailableBalanceState { Ok, NotEnoughMoney, EqualsToLockedAmount }
}
