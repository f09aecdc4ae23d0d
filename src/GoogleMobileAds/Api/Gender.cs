/*
 * Gender choices Unknown, Male and Female, numbered 0, 1 and 2.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
}
