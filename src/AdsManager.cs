/*
 * Forwards ad requests from gameplay to an Android ad handler, which Awake creates and initializes
 * with adInfo. Each public Show method returns early when disableAds is set and skips the call
 * while no handler exists. Startup ads are delayed by startupAdsTimeout seconds through a
 * coroutine.
 */
using UnityEngine;
using System.Collections;

using Scripts.Ads;

public class AdsManager : MonoBehaviour
{

    #region variables

    public AdSetupInfo adInfo;
    public bool disableAds = false;
    private IAdHandler adHandler;
    /// <summary>
    /// Delay in seconds before startup ads. With the default of 3.0, a ShowStartupAds call at time
    /// t reaches the handler at about t + 3.
    /// </summary>
    public float startupAdsTimeout = 3.0f;

    #endregion

    #region unity events
    void Awake()
    {
        adHandler = new AdHandlerAndroid();
        adHandler.Initialize(adInfo);
    }

    #endregion

    #region public events

    public void ShowStartupAds()
    {
        if (disableAds)
        {
            return;
        }
        StartCoroutine(ShowStartupAdsLater());
    }

    /// <summary>
    /// Does not check disableAds itself, because ShowStartupAds checks it before starting the
    /// coroutine.
    /// </summary>
    public IEnumerator ShowStartupAdsLater()
    {
        yield return new WaitForSeconds(startupAdsTimeout);
        if (adHandler != null)
        {
            adHandler.ShowStartupAds();
        }
    }

    public void ShowMissionStartAds()
    {
        if (disableAds)
        {
            return;
        }
        if (adHandler != null)
        {
            adHandler.ShowMissionStartAds();
        }
    }

    public void ShowMissionEndAds()
    {
        if (disableAds)
        {
            return;
        }
        if (adHandler != null)
        {
            adHandler.ShowMissionEndAds();
        }
    }

    public void ShowPauseGameAds()
    {
        if (disableAds)
        {
            return;
        }
        if (adHandler != null)
        {
            adHandler.ShowPauseGameAds();
        }
    }

    #endregion
}
