/*
 * Keeps a list of chart profiles, saved under the key Charts, that can be looked up by chart name.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZalraVo.Terminal.Settings.Profiles
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class ChartsProfile
    {
        [DataMember(Name = "Charts")]
        private List<ChartProfile> _charts;

        /// <summary>
        /// Creates the list lazily when the field is null, for instance after loading a file that
        /// had no Charts entry.
        /// </summary>
        public List<ChartProfile> Charts { get { if (_charts == null) _charts = new List<ChartProfile>(); return _charts; } set { _charts = value; } }

        public ChartsProfile()
        {
            _charts = new List<ChartProfile>();
        }

        /// <summary>
        /// Returns the first chart whose Name equals the argument by ordinal string comparison. It
        /// returns null when none matches or the list is null. Add does not stop two charts sharing
        /// a name, so later duplicates are never returned here.
        /// </summary>
        public ChartProfile this[string name]
        {
            get
            {
                if (_charts == null) return null;
                return _charts.Find(cp => cp.Name == name);
            }
        }

        /// <summary>
        /// Like Remove and Clear, this works on the field directly, so a null list is not created
        /// and the call does nothing.
        /// </summary>
        public void Add(ChartProfile chartProfile)
        {
            if (_charts != null)
                _charts.Add(chartProfile);
        }

        public void Remove(ChartProfile chartProfile)
        {
            if (_charts != null)
                _charts.Remove(chartProfile);
        }

        public void Clear()
        {
            if (_charts != null)
                _charts.Clear();
        }
    }
}
