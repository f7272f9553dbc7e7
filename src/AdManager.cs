/*
 * Keeps one persistent ad controller that loads Android ad unit ids from a JSON resource and
 * creates AdMob and Unity ad wrappers according to the switch settings. It queues each ad the
 * wrappers report as loaded, and shows videos and interstitials from the head of their queues. A
 * game-over countdown shows an interstitial every third game over unless ads have been removed.
 * The removal flag is kept in PlayerPrefs under "adAway", and each created wrapper is ticked every
 * frame through one shared delegate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Ad manager.
/// 
/// Ads manager to observe ALL ads within the game
/// 
/// - Watch out script execution order!!!
/// 
/// </summary>
public class AdManager : MonoBehaviour {
	public static AdManager instance;

	public AdsSwitch adsSwitch;

	public AdsConfiguration adsConfiguration;

	/// <summary>
	/// Collects the Update method of each created wrapper; Update invokes it every frame, and
	/// ResetAdManager clears it.
	/// </summary>
	private Action updateAction;

	private Queue<AdRoot> videoQueue = new Queue<AdRoot>();

	private Queue<AdRoot> interstitalQueue = new Queue<AdRoot>();
	

	private AdMob adMob;

	private AdUnity adUnity;

	private AllAdsId UnityAdsId;

	private AllAdsId AdmobAdsId;

	private Action<bool> OnAdRewardUpdate;

	private bool adAway;

    /// <summary>
    /// Counts down on each game over and is reset to 3 when it reaches zero, so starting from 3 the
    /// third game over tries an interstitial.
    /// </summary>
    public int GameStateCountForShowAd = 3;

	void OnEnable(){
		GameManager.GameStateChanged += GameManager_GameStateChanged;
	}

	void OnDisable(){
		GameManager.GameStateChanged -= GameManager_GameStateChanged;
	}

	void GameManager_GameStateChanged(GameState obj){

		// While ads are removed, game overs leave the counter unchanged.
		if(!adAway){
			if(obj == GameState.GameOver){
				GameStateCountForShowAd--;
				if(GameStateCountForShowAd <= 0){
                    GameStateCountForShowAd = 3;
					if(InterstitalReady()){
						ShowInterstital();
					}
				}
			} 
		}
	}
	/// <summary>
	/// A duplicate is destroyed and returns early, so only the first instance loads configuration
	/// and creates ads.
	/// </summary>
	void Awake(){
		//if we don't have an [_instance] set yet
		if(instance == null){
			instance = this;
		}
		//otherwise, if we do, kill this thing
		else if(instance != this){
			Destroy(this.gameObject);
			return;
		}

		DontDestroyOnLoad(this.gameObject);

		InitAdsConfiguration();


		// A nonzero stored value means ads were removed, which turns off the banner and both
		// interstitial switches. Without a stored value, the current adAway value is saved (0
		// unless set).
		if(PlayerPrefs.HasKey("adAway")){
			adAway = PlayerPrefs.GetInt("adAway") != 0;
			adsSwitch.AdmobBannerSwitch = PlayerPrefs.GetInt("adAway") == 0;
			adsSwitch.AdmobInterstitalSwitch = PlayerPrefs.GetInt("adAway") == 0;
			adsSwitch.UnityInterstitalSwitch = PlayerPrefs.GetInt("adAway") == 0;
		}else{
			PlayerPrefs.SetInt("adAway",adAway?1:0);
		}

		// If "ads_switch" is stored, InitAds replaces adsSwitch with it, including the switches
		// set just above.
		InitAds();
	}

	void InitAdsConfiguration(){
		adsConfiguration = LoadJsonFile<AdsConfiguration>("ads_configuration");

		AdmobAdsId = new AllAdsId();		
		UnityAdsId = new AllAdsId();

		// Only Android ids are read, and the Unity set has no banner id.
		AdmobAdsId.AppId = adsConfiguration.AdmobAppIdAndroid;
		AdmobAdsId.RewardId = adsConfiguration.AdmobRewardIdAndroid;
		AdmobAdsId.InterstitalId = adsConfiguration.AdmobInterstitalIdAndroid;
		AdmobAdsId.BannerId = adsConfiguration.AdmobBannerIdAndroid;

		UnityAdsId.AppId = adsConfiguration.UnityAppIdAndroid;
		UnityAdsId.RewardId = adsConfiguration.UnityRewardIdAndroid;
		UnityAdsId.InterstitalId = adsConfiguration.UnityInterstitalIdAndroid;
	}

	public bool IsShowAdAway(){
		// Returns true while ads are not removed; GetInt yields 0 when the key is absent.
		return PlayerPrefs.GetInt("adAway") == 0;
	}

	/// <summary>
	/// Already created wrappers and queued ads are left in place, because the switches are read
	/// only when InitAds runs.
	/// </summary>
	public void CloseAdAway(){
		adsSwitch.AdmobBannerSwitch = false;
		adsSwitch.AdmobInterstitalSwitch = false;
		adsSwitch.UnityInterstitalSwitch = false;

		adAway = true;

		PlayerPrefs.SetInt("adAway",1);
	}

	void Update(){
		if(updateAction != null){
			updateAction();
		}
	}

	void InitAds(){
		//AdSwitch
		if(PlayerPrefs.HasKey("ads_switch")){
			adsSwitch = JsonUtility.FromJson<AdsSwitch>(PlayerPrefs.GetString("ads_switch"));
		}

		if(adsSwitch.AdmobSwitch){

			//Admob
			adMob = new AdMob();

			// PRI is copied to the wrapper so its ads can be ordered against the other network's
			// in the queues.
			adMob.PRI = adsSwitch.Admob_PRI;

			updateAction += adMob.Update;

			if(adsSwitch.AdmobRewardSwitch){
				adMob.InitReward();
				// The wrapper calls InsertQueue when a reward ad becomes ready.
				adMob.AdReadyAction = InsertQueue;
			}

			if(adsSwitch.AdmobInterstitalSwitch){
				adMob.InitInterstital();
				adMob.AdInterstitalReadyAction = InsertInterstitalQueue;
			}

			if(adsSwitch.AdmobBannerSwitch){
				adMob.InitBanner();
			}
		}

		if(adsSwitch.UnitySwitch){

			//Unity
			adUnity = new AdUnity();

			adUnity.PRI = adsSwitch.Unity_PRI;

			updateAction += adUnity.Update;

			if(adsSwitch.UnityRewardSwitch){
				adUnity.AdReadyAction = InsertQueue;
			}
			if(adsSwitch.UnityInterstitalSwitch){
				adUnity.AdInterstitalReadyAction = InsertInterstitalQueue;
			}
		}

	}

	/// <summary>
	/// The new ad is compared only with the head. Example: with [A(1), B(2)], inserting C(3)
	/// dequeues A, then enqueues C and A, giving [B, C, A].
	/// </summary>
	public void InsertQueue(AdRoot adInstance){
		//PRI
		if(videoQueue.Count == 0){
			videoQueue.Enqueue(adInstance);
		}else{
			AdRoot oldInstance = videoQueue.Dequeue();
			if(oldInstance.PRI < adInstance.PRI){
				videoQueue.Enqueue(adInstance);
				videoQueue.Enqueue(oldInstance);
			}else{
				videoQueue.Enqueue(oldInstance);
				videoQueue.Enqueue(adInstance);
			}
		}
	}

	/// <summary>
	/// Uses the same head-only ordering as InsertQueue.
	/// </summary>
	public void InsertInterstitalQueue(AdRoot adInstance){
		//PRI
		if(interstitalQueue.Count == 0){
			interstitalQueue.Enqueue(adInstance);
		}else{
			AdRoot oldInstance = interstitalQueue.Dequeue();
			if(oldInstance.PRI < adInstance.PRI){
				interstitalQueue.Enqueue(adInstance);
				interstitalQueue.Enqueue(oldInstance);
			}else{
				interstitalQueue.Enqueue(oldInstance);
				interstitalQueue.Enqueue(adInstance);
			}
		}
	}

	/// <summary>
	/// Uses the starting count so each entry is examined once. It drops every entry of the same
	/// runtime type as the argument and keeps the others in order.
	/// </summary>
	public void DeleteQueue(AdRoot adInstance){
		for(int i = videoQueue.Count; i > 0; i--){
			AdRoot oldInstance = videoQueue.Dequeue();
			if(oldInstance.GetType() != adInstance.GetType()){
				videoQueue.Enqueue(oldInstance);
			}
		}
	}

	public void DeleteInterstitalQueue(AdRoot adInstance){
		for(int i = interstitalQueue.Count; i > 0; i--){
			AdRoot oldInstance = interstitalQueue.Dequeue();
			if(oldInstance.GetType() != adInstance.GetType()){
				interstitalQueue.Enqueue(oldInstance);
			}
		}
	}

	public bool VideoReady(){
		return videoQueue.Count != 0;
	}

	public bool InterstitalReady(){
		return interstitalQueue.Count != 0;
	}

	/// <summary>
	/// On an empty queue nothing is shown and AdClose is never called. The callback is set before
	/// ShowAd, so it is already in place when the ad runs.
	/// </summary>
	public void ShowVideo(Action<bool> AdClose){

		if(videoQueue.Count != 0){
			AdRoot videoInstance = videoQueue.Dequeue();
			videoInstance.AdClose = AdClose;
			videoInstance.ShowAd();
		}

	}

	public void ShowInterstital(Action adInterstitalClose = null){
		if(interstitalQueue.Count != 0){
			AdRoot interstitalInstance = interstitalQueue.Dequeue();
			interstitalInstance.AdInterstitalClose = adInterstitalClose;
			interstitalInstance.ShowInterstital();
		}
	}

	public void Subscribe(Action<bool> _updateCallback)
	{
		// Adding the same delegate twice registers it twice.
		OnAdRewardUpdate += _updateCallback;
	}

	public void Unsubscribe(Action<bool> _updateCallback)
	{
		if (OnAdRewardUpdate != null)
		{
			OnAdRewardUpdate -= _updateCallback;
		}
	}

	public AllAdsId GetUnityAllAdsId(){
		return UnityAdsId;
	}

	public AllAdsId GetAdmobAllAdsId(){
		return AdmobAdsId;
	}

	//Restart Game => Reinit Ads
	public void ResetAdManager(){

		//Admob
		if(adMob != null){
			// AdMob handlers are removed and its ads destroyed before the reference is dropped;
			// the Unity wrapper is only dropped.
			adMob.DeleteRewardBaseVideoEventhandler();
			adMob.DestroyAds();
		}
		adMob = null;

		//Unity
		adUnity = null;

		//Remove all queue
		videoQueue = new Queue<AdRoot>();
		Debug.Log("videoQueue.Count : "+ videoQueue.Count);

		interstitalQueue = new Queue<AdRoot>();
		Debug.Log("interstitalQueue.Count : "+ interstitalQueue.Count);

		// Clearing this stops the old wrappers from being ticked before InitAds adds the new ones.
		updateAction = null;

		//New Creation
		InitAds();
	}

	T LoadJsonFile<T>(string path) where T : class
	{
		// Loads a TextAsset by Resources path without extension, and JsonUtility fills the
		// serializable fields of T.
		TextAsset jsonTextFile = Resources.Load<TextAsset>(path);
		return JsonUtility.FromJson<T>(jsonTextFile.text);
	}
}
