/*
 * Banner operations a platform client implements: create a view for an ad unit, size and screen
 * edge, then load, show, hide and destroy it.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
	internal interface IGoogleMobileAdsBannerClient
	{
		void CreateBannerView(string adUnitId,
		                      AdSize adSize,
		                      AdPosition position);

		void LoadAd(AdRequest request);

		void ShowBannerView();

		void HideBannerView();
		
		void DestroyBannerView();		
	}
}
