/*
 * Tests walk the gameplay scene from the menu through play, death, the revive offer, skip, the
 * countdown and restart, and also check scene changes, settings panels, share and store links and
 * sound reuse. They act through UI buttons and game manager calls, advance time with the engine,
 * and read shown objects, private fields, the commands sent to animators and the model, and the
 * log. PlayAndDie is the shared route into Pre_GameOver for the death tests.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZENBEVANGames;

public class GameFlowTests : GameTest
{
    /// <summary>
    /// The music source and the pool of sound sources are private fields of SoundManager, read by
    /// reflection.
    /// </summary>
    static AudioSource Music => Get<AudioSource>(SoundManager.Instance, "musicSource");
    static List<AudioSource> Sounds => Get<List<AudioSource>>(SoundManager.Instance, "soundSources");

    /// <summary>
    /// Starts a run and kills the player at once; with a video ready this leaves the game in
    /// Pre_GameOver.
    /// </summary>
    void PlayAndDie()
    {
        Click(UI.PlayBtn);
        Click(GameManager.Instance.PlayerDie);
    }

    [Fact]
    public void TheSceneOpensOnTheMenu()
    {
        Assert.Equal(GameState.Prepare, GameManager.Instance.GameState);
        Assert.True(Shown("gameOverUI") && Shown("playBtn") && Shown("adblockPlus"));
        Assert.False(Shown("gameplayUI") || Shown("restartBtn") || Shown("reviveUI"));
        // The background renderer must have a material once the scene has opened.
        Assert.NotNull(Get<Renderer>(GameManager.Instance, "background").material);
    }

    [Fact]
    public void PlayStartsTheRun()
    {
        Click(UI.PlayBtn);
        Assert.Equal(GameState.Playing, GameManager.Instance.GameState);
        Assert.True(Shown("gameplayUI"));
        Assert.False(Shown("gameOverUI") || Shown("playBtn"));
        // Starting a run sends the Idle trigger to the model and logs a boost analytics event of
        // type Fox.
        Assert.Equal("SetTrigger Idle", Model.told);
        Assert.Contains("Analytics: Use_Boost Boost_Type=Fox", Log());
        Assert.Equal("0", PlayerController.Instance.colorX);

        // One second into the run the music plays and a sound source plays the first animal clip.
        Engine.Run(1f);
        Assert.True(Music.isPlaying);
        Assert.Contains(Sounds, s => s.isPlaying && s.clip == SoundManager.Instance.animal[0]);
    }

    [Fact]
    public void DeathOffersTheReviveAndTheAdRevivesOnce()
    {
        PlayAndDie();
        Assert.Equal(GameState.Pre_GameOver, GameManager.Instance.GameState);
        Assert.Equal("SetBool Death_b True", Model.told);
        // By 0.6 s after death the revive panel is up and its cover has begun draining from full,
        // so its fill lies between 0.9 and 0.999.
        Engine.Run(0.6f);
        Assert.True(Shown("reviveUI"));
        Assert.InRange(Field<UnityEngine.UI.Image>("reviveCoverImg").fillAmount, 0.9f, 0.999f);

        // Reviving returns to Playing; a second death in the same run goes straight to GameOver
        // with no revive offer.
        Click(UI.ReviveBtn);
        Assert.Equal(GameState.Playing, GameManager.Instance.GameState);
        Assert.False(Shown("reviveUI"));

        Click(GameManager.Instance.PlayerDie);
        Assert.Equal(GameState.GameOver, GameManager.Instance.GameState);
    }

    [Fact]
    public void SkipEndsTheGameAndTheGameOverPanelFollows()
    {
        PlayAndDie();
        Engine.Run(0.6f);
        // A skip ends the game at once, but the game-over panel and the share image appear only
        // after another half second.
        Click(UI.SkipBtn);
        Assert.Equal(GameState.GameOver, GameManager.Instance.GameState);
        Assert.False(Shown("reviveUI") || Shown("gameOverUI"));

        Engine.Run(0.5f);
        Assert.True(Shown("gameOverUI") && Shown("restartBtn") && Shown("shareImg"));
        Assert.False(Shown("gameplayUI") || Shown("playBtn"));
        Assert.Equal(1, ((Texture)Field<UnityEngine.UI.RawImage>("shareImg").texture).width);
    }

    [Fact]
    public void TheCountdownRunningOutEndsTheGame()
    {
        PlayAndDie();
        // Still Pre_GameOver at 5.4 s after death and GameOver at 5.6 s, so the revive countdown
        // runs out between the two.
        Engine.Run(5.4f);
        Assert.Equal(GameState.Pre_GameOver, GameManager.Instance.GameState);
        Engine.Run(0.2f);
        Assert.Equal(GameState.GameOver, GameManager.Instance.GameState);
        Assert.False(Shown("reviveUI"));
    }

    [Fact]
    public void WithNoVideoReadyDeathEndsTheGame()
    {
        // With "{}" as the ad switch no video is ready, and death ends the game with no revive
        // offer; it is set before StartProgram so the new start reads it.
        PlayerPrefs.SetString("ads_switch", "{}");
        StartProgram();
        PlayAndDie();
        Assert.Equal(GameState.GameOver, GameManager.Instance.GameState);
    }

    [Fact]
    public void RestartReloadsIntoPlayAndBackReturnsToTheMenu()
    {
        PlayAndDie();
        Click(UI.SkipBtn);
        // After the reload the old UIManager is destroyed and compares as false, and the new scene
        // begins in Playing; Back then returns to the menu.
        UIManager before = UI;
        Click(() => UI.RestartBtn(0.5f));
        Engine.Run(0.5f);
        Assert.False(before);
        Assert.Equal(GameState.Playing, GameManager.Instance.GameState);
        Assert.True(Shown("gameplayUI"));
        Assert.False(Shown("gameOverUI"));

        Click(UI.Back);
        Assert.Equal(GameState.Prepare, GameManager.Instance.GameState);
        Assert.True(Shown("gameOverUI") && Shown("playBtn"));
    }

    [Fact]
    public void CharacterAndPlayersButtonsLoadTheirScenes()
    {
        // The Character scene loads after a delay; with the Players button the scene is still
        // Gameplay right after the click and changes only after 0.5 s.
        Click(UI.CharacterBtn);
        Engine.Run(0.5f);
        Assert.Equal("Character", SceneManager.GetActiveScene().name);

        StartProgram();
        Click(UI.PlayersBtn);
        Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
        Engine.Run(0.5f);
        Assert.Equal("Players", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SettingsPanelsAnimateAndTogglesAreKept()
    {
        Click(UI.SettingBtn);
        Assert.Equal("Play settingUI_Show", Field<Animator>("settingUIAnim").told);
        Assert.Equal("Play servicesUI_Hide", Field<Animator>("servicesUIAnim").told);
        Click(UI.BackBtn);
        Assert.Equal("Play settingUI_Hide", Field<Animator>("settingUIAnim").told);

        // All three toggles switched off must survive a restart, with the off buttons shown, and a
        // run then plays neither music nor any sound.
        Click(UI.ToggleSound);
        Click(UI.ToggleMusic);
        Click(UI.ToggleShake);
        StartProgram();
        Assert.True(Shown("soundOffBtn") && Shown("musicOffBtn") && Shown("shakeOffBtn"));
        Assert.False(Shown("soundOnBtn") || Shown("musicOnBtn") || Shown("shakeOnBtn"));

        Click(UI.PlayBtn);
        Engine.Run(1f);
        Assert.False(Music.isPlaying);
        Assert.DoesNotContain(Sounds, s => s.isPlaying);
    }

    [Fact]
    public void ShareAndStoreLinks()
    {
        // The four buttons are expected to log one share line and three OpenURL lines built from
        // the AppInfo fields.
        Click(UI.ShareBtn);
        Click(UI.RateAppBtn);
        Click(UI.MoreAppsBtn);
        Click(UI.GotoComment);
        string log = Log();
        Assert.Contains("Share: [" + AppInfo.Instance.shareSubject + "] " + AppInfo.Instance.shareText + " " + AppInfo.Instance.androidUrl, log);
        Assert.Contains("OpenURL: " + AppInfo.Instance.androidUrl, log);
        Assert.Contains("OpenURL: " + AppInfo.Instance.googlePlayStoreHomepage, log);
        Assert.Contains("OpenURL: market://details?id=", log);
    }

    [Fact]
    public void TheSoundOfAClipStillPlayingIsNotStartedAgain()
    {
        AudioClip clip = SoundManager.Instance.byoyomi;
        // Passing true twice for the same clip leaves one playing source, since the second call
        // does not start it again; passing false starts a second source.
        SoundManager.Instance.PlaySound(clip, true);
        SoundManager.Instance.PlaySound(clip, true);
        Assert.Single(Sounds, s => s.isPlaying);
        SoundManager.Instance.PlaySound(clip, false);
        Assert.Equal(2, Sounds.FindAll(s => s.isPlaying).Count);
    }
}
