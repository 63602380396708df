/*
 * Implements the ad handler interface on Android by creating a Java wrapper object bound to the
 * current Unity activity. It then asks that wrapper to load ads by the placement ids held in the
 * setup info. Initialize must run first, since the load calls use the wrapper and info it stores;
 * mission-end and pause requests only log.
 */
using UnityEngine;

namespace Scripts.Ads
{
	public class AdHandlerAndroid : IAdHandler
	{
		private AndroidJavaObject leadbolt;
		
		private AdSetupInfo info;

		public void Initialize (AdSetupInfo info)
		{
			Debug.Log("AdHandlerAndroid > Initialize");
			
			this.info = info;
			
			// The static currentActivity of UnityPlayer is the running Android activity, which the
			// wrapper's constructor receives.
			AndroidJavaClass unityActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unityActivity.GetStatic<AndroidJavaObject>("currentActivity");
			
			leadbolt = new AndroidJavaObject("com.unity.wrapper.LeadBoltUnity", currentActivity);
			
			DebugHUD.Log("A", "Leadbolt initialized: " + leadbolt);
		}
		
		void ShowLeadboltOfferWall()
		{
			leadbolt.Call("loadAd", info.leadboltOfferWallId_Android);
		}
		
		void ShowLeadboltSimpleAlert()
		{
			leadbolt.Call("loadAd", info.leadboltAlertViewId_Android);
		}
		
		public void ShowStartupAds ()
		{
			Debug.Log("AdHandlerAndroid > ShowStartupAds");
			
			ShowLeadboltOfferWall();
			
			DebugHUD.Log("A", "Leadbolt show startup ads");
		}

		public void ShowMissionStartAds ()
		{
			Debug.Log("AdHandlerAndroid > ShowMissionStartAds");
			
			ShowLeadboltSimpleAlert();
		}

		public void ShowMissionEndAds ()
		{
			Debug.Log("AdHandlerAndroid > ShowMissionEndAds");
		}

		public void ShowPauseGameAds ()
		{
			Debug.Log("AdHandlerAndroid > ShowPauseGameAds");
		}
	}
}
