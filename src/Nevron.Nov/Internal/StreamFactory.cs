/*
 * Delegate type that produces a Stream for a given string name.
 */
using System.IO;

namespace Nevron.Nov.Internal
{
	internal delegate Stream StreamFactory(string name);
}
