/*
 * Contract exposing two dump-writing methods, normal and full, each given a path.
 */
namespace ZalraVo.Terminal.Common.Interfaces
{
    public interface IDebug
    {
        void WriteNormalDump(string path);
        void WriteFullDump(string path);
    }
}
