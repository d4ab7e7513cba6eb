/*
 * Wraps Unity Ads so callers can show a plain ad or a rewarded ad and learn how a rewarded one
 * ended through the OnResult event. A caller subscribes to OnResult before calling ShowRewardedAd.
 * HandleShowResult then raises the event once with an integer code and clears every subscriber, so
 * each subscription lasts for one ad only.
 */
using UnityEngine.Advertisements;
using UnityEngine;

public class Ads : Singleton<Ads>
{
    public event AdsDelegate OnResult;
    public bool IsShowing { get { return Advertisement.isShowing; } }
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Codes sent to OnResult are Finished 200, Skipped -123 and Failed -1.
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                if (OnResult != null)
                    OnResult(200);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                if (OnResult != null)
                    OnResult(-123);
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                if (OnResult != null)
                    OnResult(-1);
                break;
        }
        // Clearing here makes handlers one-shot, so a caller that wants the next result must
        // subscribe again.
        OnResult = null;
    }
    public void ShowAd()
    {
        if (Advertisement.IsReady())
        {
            // No result callback is passed, so OnResult is not raised for this ad.
            Advertisement.Show();
        }
        else
        {
            Debug.Log("Advertisement is not yet ready...");
        }
    }
    /// <summary>
    /// When the rewarded placement is not ready nothing is shown, and OnResult hears a failure on
    /// the next frame, once the message box that asked for the ad has closed.
    /// </summary>
    public void ShowRewardedAd()
    {
        const string placementId = "rewardedVideo";
        if (Advertisement.IsReady(placementId))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(placementId, options);
        }
        else
        {
            Invoke("HandleNotReady", 0f);
        }
    }
    void HandleNotReady()
    {
        HandleShowResult(ShowResult.Failed);
    }
}

public delegate void AdsDelegate(int result);
