// Stand-in for Syncfusion.Licensing's licence check. There is no licence server here, so it
// refuses every key and the app goes on unlicensed; no key is made for it.
using Phone;

namespace Syncfusion.Licensing;

public static class SyncfusionLicenseProvider
{
    public static void RegisterLicense(string licenseKey) =>
        Handset.Report("licence: key refused, the app runs unlicensed");
}
