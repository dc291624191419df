// Stand-in for Nevron Chart, which no registry serves: the chart document's lock, which holds painting off while the program changes the chart.
using System.Threading;

namespace Nevron.Dom
{
    public class NDocument
    {
        public void Lock()
        {
            Monitor.Enter(this);
        }

        // An unlock on a thread that holds no lock does nothing.
        public void Unlock()
        {
            if (Monitor.IsEntered(this))
                Monitor.Exit(this);
        }
    }
}
