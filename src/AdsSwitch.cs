using System;

/// <summary>
/// Which ad networks and kinds AdManager sets up, and each network's place in the queue (PRI).
/// </summary>
[Serializable]
public class AdsSwitch {
    public bool AdmobSwitch;
    public bool AdmobRewardSwitch;
    public bool AdmobInterstitalSwitch;
    public bool AdmobBannerSwitch;
    public bool UnitySwitch;
    public bool UnityRewardSwitch;
    public bool UnityInterstitalSwitch;
    public int Admob_PRI;
    public int Unity_PRI;
}
