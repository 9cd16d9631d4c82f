/*
 * Banner placement at screen top or bottom, and gender values for ad targeting.
 */
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
        Bottom
    };

    public enum Gender
    {
        Unknown,
        Male,
        Female
    };
}
