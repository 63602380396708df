/*
 * Boots to the menu and checks the start sequence: prefs loaded, product data asked for, the menu
 * opened with no music clip, and the startup ad held back until about three seconds in.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void BootLoadsPrefsAsksTheStoreShowsTheStartupAdLaterAndOpensTheMenu()
	{
		Boot();

		Assert.True(Logged("PlayerPrefsExt > loading prefs"));
		Assert.True(Logged("StoreKit > product data asked for com.renvoro.goat.commando.rocket"));
		Assert.Equal(Config.MenuLevelIndex, Application.loadedLevel);
		Assert.True(Scenes.menu.isActive);
		Assert.Null(Scenes.root.audio.clip);
		Assert.DoesNotContain(AndroidJavaObject.calls, c => c.Contains("loadAd"));

		// After 3.1 seconds the product list is ready and the ad wrapper has loaded the offerwall
		// ad.
		Engine.Run(3.1f);

		Assert.True(GameRoot.Store.productListReady);
		Assert.Contains("com.unity.wrapper.LeadBoltUnity.loadAd(offerwall-1001)", AndroidJavaObject.calls);
		Assert.Empty(Engine.exceptions);
	}
}
