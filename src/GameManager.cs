using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZENBEVANGames;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }

    public static event Action<GameState> GameStateChanged;

    /// <summary>
    /// Set when the active scene is reloaded (RestartBtn), so that the new scene goes straight into
    /// play; UIManager.Back clears it.
    /// </summary>
    public static bool isRestart;

    public const string screenshotName = "screenshot.png";

    public GameState GameState { get; private set; }

    public float reviveCountDownTime = 5f;

    [SerializeField] Renderer background;
    [SerializeField] Material[] backgrounds;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (isRestart)
        {
            PlayingGame();
        }
    }

    void ChangeState(GameState state)
    {
        GameState = state;
        if (GameStateChanged != null)
        {
            GameStateChanged(state);
        }
    }

    public void PlayingGame()
    {
        ChangeState(GameState.Playing);
    }

    /// <summary>
    /// The revive: play goes on.
    /// </summary>
    public void SetContinueGame()
    {
        ChangeState(GameState.Playing);
    }

    /// <summary>
    /// The player is hit: the character dies, and UIManager offers the revive or ends the game.
    /// </summary>
    public void PlayerDie()
    {
        SimplePepleA.Instance.SPDeath();
        ChangeState(GameState.Pre_GameOver);
    }

    public void GameOver()
    {
        ScreenCapture.CaptureScreenshot(screenshotName);
        ChangeState(GameState.GameOver);
    }

    public void StartBackgroundMusic(float delay)
    {
        Invoke("PlayBackgroundMusic", delay);
    }

    void PlayBackgroundMusic()
    {
        SoundManager.Instance.PlayMusic();
    }

    public void LoadScene(string sceneName, float delay)
    {
        StartCoroutine(LoadingScene(sceneName, delay));
    }

    IEnumerator LoadingScene(string sceneName, float delay)
    {
        yield return new WaitForSeconds(delay);
        isRestart = sceneName == SceneManager.GetActiveScene().name;
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// The screenshot of the last game over, or null when there is none.
    /// </summary>
    public Texture2D LoadedScrenshot()
    {
        string path = Path.Combine(Application.persistentDataPath, screenshotName);
        if (!File.Exists(path))
        {
            return null;
        }
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(File.ReadAllBytes(path));
        return texture;
    }

    public void ChangeBg()
    {
        background.material = backgrounds[UnityEngine.Random.Range(0, backgrounds.Length)];
    }
}
