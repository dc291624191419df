/*
 * Contract for objects convertible into a CorpAction, given a CorpActionTypes value.
 */
using ZalraVo.Terminal.Common.BusinessObjects;

namespace ZalraVo.Terminal.Common.Interfaces
{
    public interface IConvertableToCorpAction
    {
        CorpAction ToCorpAction(CorpActionTypes type);
    }
}
