/*
 * Drives the game's menu, in-game HUD and revive offer from one scene-level singleton, switching
 * panels when GameManager raises GameStateChanged and refreshing score, coins, settings toggles
 * and reward timers every frame. Every rewarded video started here reports back through
 * oneRevivePlayer. IsWatchAdToContinue, set before each video is shown, decides whether that
 * result revives the player or pays out a tripled reward. Coin and gem payouts from the daily
 * reward or an ad all end in StartReward, which hands the amounts to the reward controller after a
 * delay. Button handlers are public so scene UI events can call them.
 */
using ZENBEVANGames;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using Firebase.Analytics;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the newest instance and cleared in OnDestroy only by the instance that owns
    /// it, so other scripts reach the current scene's manager.
    /// </summary>
    public static UIManager Instance { get; private set; }

    /// <summary>
    /// True while the current ad was started as a revive and until the run ends, so a run that
    /// already revived goes straight to GameOver at its next Pre_GameOver.
    /// </summary>
    public bool IsWatchAdToContinue { get; private set; }

    [Header("Game Play")]
    [SerializeField] GameObject gameplayUI;
    [SerializeField] Text scoreTxt;
    [SerializeField] Text scoredTxt;
    [SerializeField] Text coinTxt;

    [SerializeField] public Text ShareW;

    [Header("Revive")]
    [SerializeField] GameObject reviveUI;
    [SerializeField] Image reviveCoverImg;

    [Header("Game Over")]
    [SerializeField] public GameObject gameOverUI;
    [SerializeField] Text bestScoreTxt;
    [SerializeField] GameObject gameName;
    [SerializeField] GameObject helpBtn;
    [SerializeField] RawImage shareImg;
    [SerializeField] GameObject playBtn;
    [SerializeField] GameObject restartBtn;

    [Header("Rewards")]
    [SerializeField] GameObject rewardBtns;
    [SerializeField] Button dailyRewardBtn;
    [SerializeField] Text dailyRewardTxt;
    [SerializeField] GameObject watchAdForCoinsBtn;

    [SerializeField] GameObject RewardDoublyBtn;
    [SerializeField] Image GiftImg;
    [SerializeField] Text DoublyText;

    /// <summary>
    /// Coin amount parsed in WatchAdForCoinsBtn and kept until the ad callback; zero selects the
    /// reward-doubling path instead of a payout.
    /// </summary>
    private int doubleCoins;

    /// <summary>
    /// Gem amounts parsed together with doubleCoins; they are read only when doubleCoins is
    /// non-zero.
    /// </summary>
    private int gems1;
    private int gems2;
    private int gems3;
    private int gems4;

    [SerializeField] RewardedCoinsController rewardCoinsControl;

    [SerializeField] public GameObject DoubleCoinsBtn;
    [SerializeField] public GameObject OKGet;
    public bool isDoubleCoins;

    [Header("ADMob")]
    [SerializeField] GameObject adblockPlus;

    [Header("Settings")]
    [SerializeField] GameObject shareBtn;
    [SerializeField] GameObject soundOnBtn;
    [SerializeField] GameObject soundOffBtn;
    [SerializeField] GameObject shakeOnBtn;
    [SerializeField] GameObject shakeOffBtn;
    [SerializeField] GameObject musicOnBtn;
    [SerializeField] GameObject musicOffBtn;

    [Header("Animations")]
    [SerializeField] Animator servicesUIAnim;
    [SerializeField] Animator settingUIAnim;
    [SerializeField] AnimationClip servicesUI_Show;
    [SerializeField] AnimationClip servicesUI_Hide;
    [SerializeField] AnimationClip settingUI_Show;
    [SerializeField] AnimationClip settingUI_Hide;
    [SerializeField] GameObject spgere;

    [Header("Tub")]
    [SerializeField] Text LeftBut;
    [SerializeField] Text RightBut;
    [SerializeField] Image CubeLeft;
    [SerializeField] Image CubeRight;
    [SerializeField] Button Addknapsack;

    /// <summary>
    /// Shows IsWatchAdToContinue at Pre_GameOver and video readiness on the game-over screen as
    /// plain text.
    /// </summary>
    public Text textss;
    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps the static GameStateChanged event from
    /// calling into a disabled or destroyed manager.
    /// </summary>
    void OnEnable()
    {
        GameManager.GameStateChanged += GameManager_GameStateChanged;
    }

    void OnDisable()
    {
        GameManager.GameStateChanged -= GameManager_GameStateChanged;
    }

    void GameManager_GameStateChanged(GameState obj)
    {
        if (obj == GameState.GameOver)
        {
            // Invoke finds ShowGameOverUI by its name string, so renaming that method silently
            // stops the game-over panel from appearing; the panel comes half a second after the
            // state change.
            Invoke("ShowGameOverUI", .5f);
        }
        else if (obj == GameState.Pre_GameOver)
        {
            textss.text = IsWatchAdToContinue.ToString();
            // The revive is offered only when no revive ad was taken this run and a rewarded video
            // is loaded; otherwise the state moves straight on to GameOver.
            if (!IsWatchAdToContinue)
            {
                if (AdManager.instance.VideoReady())
                {
                    SoundManager.Instance.PlaySound(SoundManager.Instance.revive, true);
                    StartCoroutine(ShowReviveUI());
                }
                else
                {
                    GameManager.Instance.GameOver();
                }
            }
            else
            {
                GameManager.Instance.GameOver();
            }
        }
        else if (obj == GameState.Playing)
        {
            gameplayUI.SetActive(true);
            gameOverUI.SetActive(false);
            // The selected player's animal sound plays one second after play starts.
            StartCoroutine(PlayAnimalSound());
        }
    }
    void Awake()
    {
        // A second UIManager, as after a scene reload, destroys the earlier one's GameObject and
        // takes over Instance, so the newest instance wins.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            DestroyImmediate(Instance.gameObject);
            Instance = this;
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    void Start()
    {
        // Resets revive and reward state and hides every popup, so a reloaded scene starts clean.
        IsWatchAdToContinue = false;

        gameplayUI.SetActive(false);
        reviveUI.SetActive(false);
        rewardCoinsControl.gameObject.SetActive(false);
        DoubleCoinsBtn.gameObject.SetActive(false);
        isDoubleCoins = false;
        OKGet.SetActive(false);
        shareImg.gameObject.SetActive(false);
        ShareW.gameObject.SetActive(false);


        // isRestart is static and survives scene loads: a fresh entry shows the menu with the play
        // button, while a restart skips the menu.
        if (!GameManager.isRestart)
        {
            gameOverUI.SetActive(true);
            playBtn.SetActive(true);
            restartBtn.SetActive(false);
            rewardBtns.SetActive(true);
        }
        else
        {
            gameOverUI.SetActive(false);
        }

        adblockPlus.SetActive(AdManager.instance.IsShowAdAway());
        GameManager.Instance.ChangeBg();
    }
    public void RemenberSensce()
    {
        // Erases every saved PlayerPrefs key and value.
        PlayerPrefs.DeleteAll();
    }
    public void Back()
    {
        // Clearing the static flag before reloading makes the reloaded scene's Start show the menu
        // instead of skipping it.
        GameManager.isRestart = false;
        SceneManager.LoadScene("Gameplay");

        SoundManager.Instance.PlaySound(SoundManager.Instance.button, true);
    }
    void Update()
    {
        // Settings toggles are re-synced with SoundManager every frame, so changes made elsewhere
        // appear without extra calls.
        UpdateMusicButtons();
        UpdateMuteButtons();
        UpdateShakeButtons();

        // The share text is rebuilt every frame from the accumulated count and chosen by system
        // language.
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            ShareW.text = "我完成了" + ScoreManager.Instance.Accumulate.ToString() + "次。\n不知道你能完成多少？";
        }
        else if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            ShareW.text = "我完成了" + ScoreManager.Instance.Accumulate.ToString() + "次。\n不知道你能完成多少？";
        }
        else
        {
            ShareW.text = "My wall is " + ScoreManager.Instance.Accumulate.ToString() + ". \nHow about you ? ";
        }


        scoreTxt.text = "" + ScoreManager.Instance.Score;
        // Counts above 1000 are shown in thousands by integer division: 2999 shows "2K", while
        // exactly 1000 shows "1000" because the test is strictly greater.
        coinTxt.text = CoinManager.Instance.Coins > 1000 ? CoinManager.Instance.Coins / 1000 + "K" : CoinManager.Instance.Coins.ToString();

        if (DailyRewardController.Instance.CanRewardNow())
        {
            if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
            {
                dailyRewardTxt.text = "免费宝石";
            }
            else if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                dailyRewardTxt.text = "免費寶石";
            }
            else
            {
                dailyRewardTxt.text = "free \ngems";
            }

            // HexToColor("FFFFFF32") gives white at alpha 50/255, about 0.2; the ready and waiting
            // states differ only in this tint and in interactable.
            dailyRewardBtn.GetComponent<Image>().color = HexToColor("FFFFFF32");
            dailyRewardBtn.interactable = true;
        }
        else
        {
            // No part is zero-padded, so 1 hour 5 minutes 9 seconds reads "1:5:9"; any days in the
            // TimeSpan are not shown.
            string getHours = DailyRewardController.Instance.TimeUntilNextReward.Hours.ToString();
            string getMinutes = DailyRewardController.Instance.TimeUntilNextReward.Minutes.ToString();
            string getSeconds = DailyRewardController.Instance.TimeUntilNextReward.Seconds.ToString();
            dailyRewardTxt.text = getHours + ":" + getMinutes + ":" + getSeconds;
            dailyRewardBtn.interactable = false;
            dailyRewardBtn.GetComponent<Image>().color = HexToColor("00000032");
        }


        if (DailyDoublyController.Instance.CanRewardNow())
        {
            CoinManager.Instance.UpRewardDoublyNum(1);

            watchAdForCoinsBtn.SetActive(AdManager.instance.VideoReady());
            RewardDoublyBtn.gameObject.SetActive(false);
        }
        else
        {
            watchAdForCoinsBtn.SetActive(false);
            RewardDoublyBtn.gameObject.SetActive(true);

            DoublyText.text = "奖励翻倍 X" + CoinManager.Instance.rewardDoublyNum;

            // Full cooldown length in seconds, used as the divisor for the gift fill: a 1 h 30 min
            // cooldown is 5400 s, so 2700 s remaining gives a fill of 0.5.
            float SecondsTotal = DailyDoublyController.Instance.rewardHours * 3600f + DailyDoublyController.Instance.rewardMinutes * 60f + DailyDoublyController.Instance.rewardSeconds;
            GiftImg.fillAmount = (float)DailyDoublyController.Instance.TimeUntilNextReward.TotalSeconds / SecondsTotal;
        }
    }

    /// <summary>
    /// Inverse of HexToColor: each channel is scaled to 0..255, rounded and written as two
    /// uppercase hex digits in RGBA order, so Color(1,1,1,0.196f) becomes "FFFFFF32".
    /// </summary>
    public static string ColorToHex(Color color)
    {
        int r = Mathf.RoundToInt(color.r * 255f);
        int g = Mathf.RoundToInt(color.g * 255f);
        int b = Mathf.RoundToInt(color.b * 255f);
        int a = Mathf.RoundToInt(color.a * 255f);
        return String.Format("{0:X2}{1:X2}{2:X2}{3:X2}", r, g, b, a);
    }

    /// <summary>
    /// Expects at least eight hex digits in RRGGBBAA order with no leading '#'; a shorter string
    /// makes Substring throw, and a non-hex digit makes byte.Parse throw.
    /// </summary>
    public Color HexToColor(string hex)
    {
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        byte a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }

    public void GotoComment()
    {
        // Tries the store app's market URI first and opens the web store page only if that call
        // throws.
        try
        {
            Application.OpenURL("market://details?id=com.zenbevan.colorwalls");
        }
        catch (Exception) { Application.OpenURL("https://play.google.com/store/apps/details?id=com.zenbevan.colorwalls"); }
    }

    public void HideTub()
    {
        LeftBut.gameObject.SetActive(false);
        RightBut.gameObject.SetActive(false);
        CubeLeft.gameObject.SetActive(false);
        CubeRight.gameObject.SetActive(false);
    }
    #region Menu Buttons

    public void PlayButtonSound()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.button, true);
    }

    /// <summary>
    /// Marks the coming ad as a revive before showing it, so oneRevivePlayer continues the game
    /// instead of paying out; hiding reviveUI also stops ReviveCountDown.
    /// </summary>
    public void ReviveBtn()
    {
        ShareW.gameObject.SetActive(false);
        reviveUI.SetActive(false);

        IsWatchAdToContinue = true;

        SoundManager.Instance.StopMusic();

        AdManager.instance.ShowVideo(oneRevivePlayer);
    }

    /// <summary>
    /// Hiding reviveUI makes ReviveCountDown exit on its next frame, so only this call ends the
    /// run.
    /// </summary>
    public void SkipBtn()
    {
        reviveUI.SetActive(false);
        SoundManager.Instance.StopMusic();

        GameManager.Instance.GameOver();
    }

    public void PlayBtn()
    {
        // Finds the object named exactly "Player" and sends its first child's Animator the Idle
        // trigger; if that object is missing or renamed, this line throws.
        GameObject.Find("Player").transform.GetChild(0).GetComponent<Animator>().SetTrigger("Idle");
        GameManager.Instance.StartBackgroundMusic(0.5f);
        IsWatchAdToContinue = false;
        playBtn.SetActive(false);
        gameOverUI.SetActive(false);
        GameManager.Instance.PlayingGame();
        // Logs the character by its first child's name with Unity's "(Clone)" suffix removed, so
        // "X(Clone)" is reported as "X".
        FirebaseAnalytics.LogEvent("Use_Boost", "Boost_Type", PlayerController.Instance.transform.GetChild(0).name.Replace("(Clone)", string.Empty));
        // The player's x position goes out as a string after PlayingGame has changed the state.
        PlayerController.Instance.pushColor(GameObject.Find("Player").transform.position.x.ToString());
    }

    private IEnumerator PushPlayerXLater()
    {
        yield return new WaitForSeconds(0.5f);
        PlayerController.Instance.pushColor(GameObject.Find("Player").transform.position.x.ToString());
    }

    public void RestartBtn(float delay)
    {
        // Clears the revive flag, logs the character as PlayBtn does, then reloads the active
        // scene after delay; isRestart keeps its value.
        IsWatchAdToContinue = false;
        FirebaseAnalytics.LogEvent("Use_Boost", "Boost_Type", PlayerController.Instance.transform.GetChild(0).name.Replace("(Clone)", string.Empty));
        GameManager.Instance.LoadScene(SceneManager.GetActiveScene().name, delay);
    }

    IEnumerator PlayAnimalSound()
    {
        yield return new WaitForSeconds(1f);
        // The clip is picked by the selected player index, so the animal array needs an entry for
        // every selectable player.
        SoundManager.Instance.PlaySound(SoundManager.Instance.animal[PlayersManager.Instance.SelectedPlayersIndex], true, 0.5f);
    }

    public void DailyRewardBtn()
    {
        DoubleCoinsBtn.SetActive(false);
        OKGet.SetActive(false);
        isDoubleCoins = true;
        DailyRewardController.Instance.ResetNextRewardTime();
        // CreateAddGemNum must return at least four comma-separated integers; int.Parse throws on
        // anything else.
        string[] getGemNum = GemManager.Instance.CreateAddGemNum().Split(',');
        int dailyAddition = (GradeManager.Instance.Grade + 1) * 5;
        int dailyGem = (GradeManager.Instance.Grade + 1) * 2;
        StartReward(0.5f, DailyRewardController.Instance.GetRandomReward() + dailyAddition,
            int.Parse(getGemNum[0]) + dailyGem, int.Parse(getGemNum[1]) + dailyGem, int.Parse(getGemNum[2]) + dailyGem, int.Parse(getGemNum[3]) + dailyGem);
    }

    /// <summary>
    /// A text of "0" means no reward is pending; any other text must hold five comma-separated
    /// integers, the coins followed by four gem counts.
    /// </summary>
    public void WatchAdForCoinsBtn(UnityEngine.UI.Text coins)
    {
        if (coins.text != "0")
        {
            string[] getBossGem = coins.text.Split(',');
            doubleCoins = int.Parse(getBossGem[0]);
            gems1 = int.Parse(getBossGem[1]);
            gems2 = int.Parse(getBossGem[2]);
            gems3 = int.Parse(getBossGem[3]);
            gems4 = int.Parse(getBossGem[4]);
        }
        else
        {
            doubleCoins = 0;
        }

        DoubleCoinsBtn.SetActive(false);
        OKGet.SetActive(false);
        isDoubleCoins = false;
        // Clearing the flag makes oneRevivePlayer treat this as a reward ad, so "10,1,0,2,0" pays
        // 30 coins and gems 3, 0, 6, 0.
        IsWatchAdToContinue = false;

        AdManager.instance.ShowVideo(oneRevivePlayer);
    }

    /// <summary>
    /// Shared callback for revive and reward ads; IsWatchAdToContinue tells the two apart.
    /// </summary>
    public void oneRevivePlayer(bool _isReward)
    {
        if (_isReward)
        {
            if (Instance.IsWatchAdToContinue)
            {
                GameManager.Instance.SetContinueGame();
            }
            else
            {
                // With no pending coins, a watched ad restarts the doubling cooldown and raises
                // the doubling count by a random amount.
                if (doubleCoins != 0)
                {
                    Instance.StartReward(0.5f, doubleCoins * 3, gems1 * 3, gems2 * 3, gems3 * 3, gems4 * 3);
                }
                else
                {
                    DailyDoublyController.Instance.ResetNextRewardTime();
                    CoinManager.Instance.UpRewardDoublyNum(DailyDoublyController.Instance.GetRandomReward());
                }
            }
        }
        else
        {
            // An unfinished revive ad ends the run, while an unfinished reward ad does nothing.
            if (Instance.IsWatchAdToContinue)
            {
                GameManager.Instance.GameOver();
            }
        }
    }

    public void ShareBtn()
    {
        ShareManager.ShareScreenshotWithText(AppInfo.Instance.shareText, AppInfo.Instance.androidUrl, AppInfo.Instance.shareSubject);
    }

    public void RateAppBtn()
    {
        Application.OpenURL(AppInfo.Instance.androidUrl);
    }

    public void CharacterBtn()
    {
        GameManager.Instance.LoadScene("Character", 0.5f);
    }

    public void PlayersBtn()
    {
        GameManager.Instance.LoadScene("Players", 0.5f);
    }

    public void SettingBtn()
    {
        // The panels swap by playing show and hide clips by name, so each clip name must match a
        // state in its Animator.
        settingUIAnim.Play(settingUI_Show.name);
        servicesUIAnim.Play(servicesUI_Hide.name);
    }

    public void ToggleSound()
    {
        SoundManager.Instance.ToggleMute();
    }

    public void ToggleShake()
    {
        SoundManager.Instance.ToggleShake();
    }

    public void ToggleMusic()
    {
        SoundManager.Instance.ToggleMusic();
    }

    public void MoreAppsBtn()
    {
        Application.OpenURL(AppInfo.Instance.googlePlayStoreHomepage);
    }

    public void BackBtn()
    {
        settingUIAnim.Play(settingUI_Hide.name);
        servicesUIAnim.Play(servicesUI_Show.name);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Shows exactly one button of the sound on/off pair, following IsMuted.
    /// </summary>
    void UpdateMuteButtons()
    {
        if (SoundManager.Instance.IsMuted())
        {
            soundOnBtn.gameObject.SetActive(false);
            soundOffBtn.gameObject.SetActive(true);
        }
        else
        {
            soundOnBtn.gameObject.SetActive(true);
            soundOffBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows exactly one button of the shake on/off pair, following IsShake.
    /// </summary>
    void UpdateShakeButtons()
    {
        if (SoundManager.Instance.IsShake())
        {
            shakeOnBtn.gameObject.SetActive(false);
            shakeOffBtn.gameObject.SetActive(true);
        }
        else
        {
            shakeOnBtn.gameObject.SetActive(true);
            shakeOffBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows exactly one button of the music on/off pair, following IsMusicOff.
    /// </summary>
    void UpdateMusicButtons()
    {
        if (SoundManager.Instance.IsMusicOff())
        {
            musicOffBtn.gameObject.SetActive(true);
            musicOnBtn.gameObject.SetActive(false);
        }
        else
        {
            musicOffBtn.gameObject.SetActive(false);
            musicOnBtn.gameObject.SetActive(true);
        }
    }
    void ShowGameOverUI()
    {
        // Runs half a second after GameOver by Invoke; it puts the menu into restart mode and
        // shows the saved screenshot if GameManager has loaded one.
        IsWatchAdToContinue = false;
        gameplayUI.SetActive(false);
        gameOverUI.SetActive(true);
        playBtn.SetActive(false);
        restartBtn.SetActive(true);
        rewardBtns.SetActive(true);

        if (GameManager.Instance.LoadedScrenshot() != null)
        {
            shareImg.gameObject.SetActive(true);
            shareImg.texture = GameManager.Instance.LoadedScrenshot();
        }
        else
        {
            shareImg.gameObject.SetActive(false);
        }
        ShareW.gameObject.SetActive(false);
        DoubleCoinsBtn.SetActive(false);
        OKGet.SetActive(false);
        isDoubleCoins = false;
        textss.text = AdManager.instance.VideoReady().ToString();
        adblockPlus.SetActive(AdManager.instance.IsShowAdAway());
        gameName.SetActive(false);
        helpBtn.SetActive(false);

        if (ScoreManager.Instance.HasNewBestScore)
        {
        }
    }

    /// <summary>
    /// Only the "AdAway" pack turns ads off and hides the ad-removal offer; other pack names are
    /// ignored.
    /// </summary>
    public void BuyAdAway(string pack)
    {
        if (pack == "AdAway")
        {
            AdManager.instance.CloseAdAway();
            adblockPlus.SetActive(false);
        }
    }


    /// <summary>
    /// Waits until Time.timeScale is back to at least 1, then half a second of scaled time, before
    /// showing the offer and starting its countdown.
    /// </summary>
    IEnumerator ShowReviveUI()
    {
        while (Time.timeScale < 1f)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        reviveUI.SetActive(true);
        StartCoroutine(ReviveCountDown());
    }

    /// <summary>
    /// Drains the cover image from 1 to 0 over reviveCountDownTime scaled seconds, so with 3 s the
    /// fill is 0.5 at t = 1.5; the byoyomi sound is requested every frame.
    /// </summary>
    IEnumerator ReviveCountDown()
    {
        float t = 0;

        while (t < GameManager.Instance.reviveCountDownTime)
        {
            // A revive taken or skipped ends the countdown.
            if (IsWatchAdToContinue || !reviveUI.activeSelf)
            {
                yield break;
            }

            t += Time.deltaTime;
            float factor = t / GameManager.Instance.reviveCountDownTime;
            reviveCoverImg.fillAmount = Mathf.Lerp(1, 0, factor);
            SoundManager.Instance.PlaySound(SoundManager.Instance.byoyomi, true);
            yield return null;
        }

        // Reached only when time runs out with the offer still open: the offer closes, the run
        // ends and background music restarts.
        reviveUI.SetActive(false);
        SoundManager.Instance.StopMusic();

        GameManager.Instance.GameOver();
        GameManager.Instance.StartBackgroundMusic(0.5f);
    }

    #endregion
    /// <summary>
    /// Common payout entry for daily, ad and tripled rewards; the amounts pass unchanged to the
    /// reward controller.
    /// </summary>
    public void StartReward(float delay, int coins, int gems1, int gems2, int gems3, int gems4)
    {
        StartCoroutine(RewardingCoins(delay, coins, gems1, gems2, gems3, gems4));
    }

    IEnumerator RewardingCoins(float delay, int coins, int gems1, int gems2, int gems3, int gems4)
    {
        yield return new WaitForSeconds(delay);
        // The game-over panel is swapped for the reward controller, which is activated before its
        // StartReward is called.
        gameOverUI.SetActive(false);
        rewardCoinsControl.gameObject.SetActive(true);
        rewardCoinsControl.StartReward(coins, gems1, gems2, gems3, gems4);
    }

    public void TurnOffRewardBtn()
    {
        // Hands the close request to the reward controller.
        rewardCoinsControl.TurnOffReward();
    }
}
