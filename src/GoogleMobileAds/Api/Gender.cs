/*
 * Gender options for ad requests, with Unknown as the default value of 0.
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
