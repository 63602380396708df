namespace Scripts.Ads
{
	/// <summary>
	/// One ad network on one platform; AdsManager calls Initialize before any Show.
	/// </summary>
	public interface IAdHandler
	{
		void Initialize(AdSetupInfo info);

		void ShowStartupAds();

		void ShowMissionStartAds();

		void ShowMissionEndAds();

		void ShowPauseGameAds();
	}
}
