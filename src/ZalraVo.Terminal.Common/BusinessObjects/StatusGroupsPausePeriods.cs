/*
 * Maps status group ids to their lists of pause periods, keeping the first list added for each id
 * and returning null for unknown ids. Enumerating the object yields the group ids.
 */
using System.Collections;
using System.Collections.Generic;

namespace ZalraVo.Terminal.Common.BusinessObjects
{
    public class StatusGroupsPausePeriods : IEnumerable<string>
    {
        private readonly Dictionary<string, List<PausePeriod>> _periods = new Dictionary<string, List<PausePeriod>>();
        public int Count => _periods.Count;

        /// <summary>
        /// The first list added for an id wins, and later Add calls with the same id are silently
        /// ignored. A null id throws ArgumentNullException from the dictionary.
        /// </summary>
        public void Add(string id, List<PausePeriod> lst)
        {
            if (!_periods.ContainsKey(id))
                _periods.Add(id, lst);
        }

        /// <summary>
        /// Returns null rather than throwing for an id that was never added, so callers must check
        /// the result.
        /// </summary>
        public List<PausePeriod> GetById(string id)
        {
            if (_periods.ContainsKey(id))
                return _periods[id];
            return null;
        }

        /// <summary>
        /// The KeyCollection enumerator is a struct, and this cast boxes it. Ids come out in the
        /// dictionary's internal order, not in sorted order.
        /// </summary>
        public IEnumerator<string> GetEnumerator()
            => (IEnumerator<string>)_periods.Keys.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
