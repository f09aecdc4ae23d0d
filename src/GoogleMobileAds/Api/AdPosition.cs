/*
 * Named screen positions, Top and Bottom, for placing a banner.
 */
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top = 0,
        Bottom = 1
    }
}
