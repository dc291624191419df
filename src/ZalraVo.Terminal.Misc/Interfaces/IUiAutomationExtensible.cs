/*
 * Lets an object supply extra string data for UI automation.
 */
namespace ZalraVo.Terminal.Misc.Interfaces
{
    public interface IUiAutomationExtensible
    {
        public string GetExtensionData();
    }
}
