/*
 * Connects Unity Ads to AdRoot. The constructor takes its ids from AdManager.instance, which must
 * already be set, and initialises the service with the app id. Update polls both placements each
 * time it runs and raises each ready action at most once until that ad is shown; ShowAd and
 * ShowInterstital clear the matching flag. While a ready action is unassigned, its flag stays
 * clear, so the report waits for a later Update.
 */
using UnityEngine.Advertisements;

/// <summary>
/// Unity Ads, AdMob's twin: reports a ready rewarded or interstitial placement once, and again
/// once it is ready after being shown.
/// </summary>
public class AdUnity : AdRoot {
    private bool videoReported;
    private bool interstitalReported;

    public AdUnity() {
        allAdsId = AdManager.instance.GetUnityAllAdsId();
        Advertisement.Initialize(allAdsId.AppId);
    }

    public override void Update() {
        if (!videoReported && AdReadyAction != null && Advertisement.IsReady(allAdsId.RewardId)) {
            videoReported = true;
            AdReadyAction(this);
        }

        if (!interstitalReported && AdInterstitalReadyAction != null && Advertisement.IsReady(allAdsId.InterstitalId)) {
            interstitalReported = true;
            AdInterstitalReadyAction(this);
        }
    }

    public override void ShowAd() {
        videoReported = false;
        Advertisement.Show(allAdsId.RewardId, new ShowOptions {
            resultCallback = result => {
                if (AdClose != null) {
                    // Only Finished counts as watched; Skipped and Failed report false.
                    AdClose(result == ShowResult.Finished);
                }
            }
        });
    }

    public override void ShowInterstital() {
        interstitalReported = false;
        Advertisement.Show(allAdsId.InterstitalId, new ShowOptions {
            resultCallback = result => {
                if (AdInterstitalClose != null) {
                    AdInterstitalClose();
                }
            }
        });
    }
}
