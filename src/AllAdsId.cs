/*
 * Plain holder for an app id and three ad unit ids.
 */
using UnityEngine;

public class AllAdsId {
    public string AppId = string.Empty;
    public string RewardId = string.Empty;
    public string InterstitalId = string.Empty;
    public string BannerId = string.Empty;
}
