/*
 * Contract to write a byte block under a numeric id, ask readiness for a size, and flush.
 */
namespace Nevron.Nov.Internal
{
	internal interface IBlockStream
	{
		void WriteBlock(uint id, byte[] data);

		bool IsReady(int size);

		void Flush();
	}
}
