/*
 * Checks locked store buttons: a paid item stays locked until the store reports its purchase, a
 * virtual item unlocks on the next frame and stays unlocked after a restart, and a button tied to
 * a saved number enables at its minimum. It also checks that ads reach the ad wrapper with their
 * ids and that disableAds stops them.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class StoreTests : GameTest
{
	/// <summary>
	/// What the app store would send after a paid purchase; only a test does this.
	/// </summary>
	static void StoreReportsPaid(string productId)
	{
		// Reflection reads the private static success callback, and invoking it stands in for a
		// paid purchase; the field name must match exactly.
		Action<string> success = (Action<string>)typeof(StoreKitManager).GetField("OnPurchaseSuccess", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		success(productId);
	}

	[Fact]
	public void APaidItemStaysLockedAndTheVirtualOneIsBoughtKeptAndFoundByANewStart()
	{
		Boot();
		Assert.True(GameRoot.Store.productListReady);
		Session.Click(Scenes.rocketButton, "OnClick");
		Session.Click(Scenes.machineGunButton, "OnClick");
		Engine.Run(1);

		Assert.True(Logged("StoreKit > purchase com.renvoro.goat.commando.rocket: not paid"));
		Assert.True(Scenes.rocketButton.isLocked);
		Assert.True(Scenes.machineGunButton.isLocked);

		GameRoot.Store.Purchase(StoreItemType.Unlockable_MachineGun);
		// A virtual purchase leaves the button locked until the next frame updates it.
		Assert.True(Scenes.machineGunButton.isLocked);
		Engine.Frame(Session.FrameLength);
		Assert.False(Scenes.machineGunButton.isLocked);
		Assert.True(Scenes.machineGunButton.showWhenUnlocked[0].activeSelf);
		Assert.False(Scenes.machineGunButton.showWhenLocked[0].activeSelf);
		Assert.True(Scenes.rocketButton.isLocked);

		GameRoot.Store.RestorePurchase();
		Assert.True(Logged("StoreKit > restore: nothing to restore"));

		// The second Boot reads the same prefs file, so the machine gun stays unlocked and the
		// rocket stays locked.
		Boot();
		Assert.False(Scenes.machineGunButton.isLocked);
		Assert.True(Scenes.rocketButton.isLocked);
	}

	[Fact]
	public void APaidItemUnlocksOnlyWhenTheStoreReportsItsPurchase()
	{
		Boot();
		Session.Click(Scenes.rocketButton, "OnClick");
		Assert.True(Scenes.rocketButton.isLocked);

		StoreReportsPaid(Config.IAP_Rocket);

		Assert.False(Scenes.rocketButton.isLocked);
		// The paid unlock is saved as 1 under "StoreHelper_" followed by the product id.
		Assert.Equal(1, PlayerPrefs.GetInt("StoreHelper_" + Config.IAP_Rocket));
	}

	[Fact]
	public void UnlockByPrefEnablesItsButtonOnceTheSavedNumberReachesItsMinimum()
	{
		Boot();
		UIButton button = Scenes.bonusButton.GetComponent<UIButton>();
		Assert.False(button.isEnabled);
		Assert.True(Scenes.bonusButton.showWhenLocked[0].activeSelf);

		PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.Highscore, 99);
		// The minimum is 100: 99 keeps the button disabled and 100 enables it at once, with no
		// frame stepped.
		Assert.False(button.isEnabled);

		PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.Highscore, 100);
		Assert.True(button.isEnabled);
		Assert.False(Scenes.bonusButton.showWhenLocked[0].activeSelf);
		Assert.True(Scenes.bonusButton.showWhenUnlocked[0].activeSelf);
	}

	[Fact]
	public void AdsReachLeadBoltWithTheirIdsAndDisablingStopsThem()
	{
		Boot();
		Engine.Run(3.1f);
		Session.Play(GameManager.MapType.Daytime);

		Assert.Contains("com.unity.wrapper.LeadBoltUnity.loadAd(offerwall-1001)", AndroidJavaObject.calls);
		Assert.Contains("com.unity.wrapper.LeadBoltUnity.loadAd(alert-2002)", AndroidJavaObject.calls);
		// The call count is taken here so that, with disableAds set, ShowMissionStartAds can be
		// shown to add no ad call.
		int calls = AndroidJavaObject.calls.Count;
		GameRoot.Ads.ShowMissionEndAds();
		GameRoot.Ads.ShowPauseGameAds();
		Assert.True(Logged("AdHandlerAndroid > ShowPauseGameAds"));

		GameRoot.Ads.disableAds = true;
		GameRoot.Ads.ShowMissionStartAds();
		Assert.Equal(calls, AndroidJavaObject.calls.Count);
	}

	[Fact]
	public void DisabledAdsShowNoStartupAd()
	{
		// Session.Start is used instead of Boot so ads can be disabled before the startup ad is
		// due; the 4 seconds run past that point.
		Session.Start(prefs);
		GameRoot.Ads.disableAds = true;

		Engine.Run(4);

		Assert.True(Scenes.menu.isActive);
		Assert.DoesNotContain(AndroidJavaObject.calls, c => c.Contains("loadAd"));
	}
}
