using System;

/// <summary>
/// The ad ids that AdManager reads from Resources/ads_configuration.
/// </summary>
[Serializable]
public class AdsConfiguration {
    public string AdmobAppIdAndroid;
    public string AdmobRewardIdAndroid;
    public string AdmobInterstitalIdAndroid;
    public string AdmobBannerIdAndroid;
    public string UnityAppIdAndroid;
    public string UnityRewardIdAndroid;
    public string UnityInterstitalIdAndroid;
}
