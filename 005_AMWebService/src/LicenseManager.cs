// Stand-in for the licence reading of the terminals' service, which is not part of this repository.
// It answers as with no licence installed: no terminal or user count, so the registration limit
// in AccessService/AccessServiceMerge stays in force (only the first terminal registers).
namespace AMWebService
{
    public class ActivationKeyObj
    {
        public string mac;
        public string date;
        public string keyType;
        public string tCount;
        public string uCount;
    }

    public static class LicenseManager
    {
        public static void GetLimitedTerminalAndUserCount(ActivationKeyObj obj)
        {
        }
    }
}
