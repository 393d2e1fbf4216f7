// Stand-ins for outside libraries that src/ names only in using directives (Unity Ads, Google Mobile
// Ads, EasyPeasyPooling, NiceVibrations): a namespace from another assembly needs a type in it.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
    }
}

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
    }
}

namespace EasyPeasyPooling
{
    public static class PoolManager
    {
    }
}

namespace MoreMountains.NiceVibrations
{
    public static class MMVibrationManager
    {
    }
}
