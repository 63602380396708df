using System;

namespace Scripts.Ads
{
	/// <summary>
	/// The ad networks' placement ids, set on AdsManager.
	/// </summary>
	[Serializable]
	public class AdSetupInfo
	{
		public string leadboltOfferWallId_Android = string.Empty;

		public string leadboltAlertViewId_Android = string.Empty;
	}
}
