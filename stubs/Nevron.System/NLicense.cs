// Stand-in for Nevron Chart, which no registry serves: the licence object and manager; no key is checked or kept, so nothing here is ever licensed.
namespace Nevron
{
    public class NLicense
    {
        public NLicense(string licenseKey)
        {
        }
    }

    public class NLicenseManager
    {
        public static NLicenseManager Instance { get; } = new NLicenseManager();

        public bool LockLicense { get; set; }

        // Takes no licence: the stand-in records no licensed state.
        public void SetLicense(NLicense license)
        {
        }
    }
}
