/*
 * Screen edge for a banner ad, with fixed numeric values.
 */
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top = 0, Bottom = 1
    }
}
