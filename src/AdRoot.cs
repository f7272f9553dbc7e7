using System;

/// <summary>
/// The base of the ad networks that AdManager queues. A network reports a loaded ad through
/// AdReadyAction or AdInterstitalReadyAction, and ends each shown ad through AdClose (true when it
/// was watched to the end) or AdInterstitalClose.
/// </summary>
public abstract class AdRoot {
    public int PRI;

    public AllAdsId allAdsId;

    public Action<AdRoot> AdReadyAction;

    public Action<AdRoot> AdInterstitalReadyAction;

    public Action<bool> AdClose;

    public Action AdInterstitalClose;

    public virtual void InitReward() {
    }

    public virtual void ShowAd() {
    }

    public virtual void ShowInterstital() {
    }

    public virtual void Update() {
    }
}
