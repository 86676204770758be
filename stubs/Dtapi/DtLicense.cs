// Stand-in for the licence check of the maker's device library (Dtapi), which is not available.
// It always refuses: no option is ever licensed, and there is no key or setting that changes that.
namespace Dtapi
{
    public enum DtLicOption
    {
        C2Xpress,
        C2XpressIq,
        C2XpressCm
    }

    public static class DtLicense
    {
        public static bool IsGranted(DtLicOption option)
        {
            return false;
        }
    }
}
