/*
 * Root saved profile holding the chart profiles under the key ChartsProfile. The property has no
 * setter and no lazy creation, so a loaded file without that key yields null.
 */
using System.Runtime.Serialization;

namespace ZalraVo.Terminal.Settings.Profiles
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class Profile
    {
        [DataMember(Name = "ChartsProfile")]
        private ChartsProfile _chartsProfile;

        public ChartsProfile ChartsProfile { get { return _chartsProfile; } }

        public Profile()
        {
            _chartsProfile = new ChartsProfile();
        }
    }
}
