// Stand-in for Nevron Chart, which no registry serves: a growable list of doubles.
using System.Collections.Generic;

namespace Nevron.Collections
{
    public class NDoubleList : List<double>
    {
    }
}
