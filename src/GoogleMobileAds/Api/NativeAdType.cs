/*
 * Native ad formats a loader can request; custom templates are the only one.
 */
namespace GoogleMobileAds.Api
{
	public enum NativeAdType
	{
		CustomTemplate
	}
}
