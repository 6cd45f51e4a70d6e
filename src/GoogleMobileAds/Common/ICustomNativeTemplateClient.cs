using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
	/// <summary>
	/// Access to a loaded custom native ad: its template id, its named text and image assets, and
	/// reporting of clicks and impressions.
	/// </summary>
	public interface ICustomNativeTemplateClient
	{
		string GetTemplateId();

		byte[] GetImageByteArray(string key);

		List<string> GetAvailableAssetNames();

		string GetText(string key);

		void PerformClick(string assetName);

		void RecordImpression();
	}
}
