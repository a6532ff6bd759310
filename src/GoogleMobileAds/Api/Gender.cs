/*
 * Gender codes fixed at 0, 1 and 2, with Unknown as 0.
 */
namespace GoogleMobileAds.Api
{
	public enum Gender
	{
		Unknown = 0, Male = 1, Female= 2
	}
}
