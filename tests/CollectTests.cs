/*
 * Plays the first minigame through the command interface: what starting it costs in energy and
 * hunger, the loading path from level 2 to level 3, a wave collected by joystick, the timer's end
 * and its reward, a restart, and a timeline zone. Each test starts from a fresh Game and reads
 * results back from PlayerPrefs, UI texts and the scene's objects.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;
using Xunit;

public class CollectTests
{
    /// <summary>
    /// A default of -1 marks a key that was never saved, so a missing save cannot pass for a real
    /// value.
    /// </summary>
    static float Saved(string key) => PlayerPrefs.GetFloat(key, -1f);

    [Fact]
    public void PlayingTakesEnergyAndHungerThenLoadsTheMinigameBehindTheLoadingScreen()
    {
        using var game = new Game();
        PlayerPrefs.SetFloat(KittyConstants.CAT_ENERGY, 50f);
        PlayerPrefs.SetFloat(KittyConstants.CAT_HUNGER, 30f);
        game.ToLobby();
        Assert.True(MMainManager.Instance.HasEnoughEnergy());
        game.Run("click NavigationManager.PlayMiniGame1");
        Assert.False(MMainManager.Instance.HasEnoughEnergy());
        // From 50 energy and 30 hunger one start leaves 45 and 10, a cost of 5 and 20; the second
        // start below gives 40 and 0, hunger stopping at 0 rather than -10.
        Assert.Equal(new[] { 45f, 10f }, new[] { Saved(KittyConstants.CAT_ENERGY), Saved(KittyConstants.CAT_HUNGER) });
        Assert.True(GameObject.Find("Loading_Screen"));
        // After 0.4 s the lobby, level 2, is still loaded; by 0.6 s the minigame's level 3 has
        // replaced it.
        game.Run("wait 0.4");
        Assert.Equal(2, Application.loadedLevel);
        game.Run("wait 0.2");
        Assert.Equal(3, Application.loadedLevel);
        Assert.True(GameObject.Find("Button_Screen") && GameObject.Find("Managers"));

        game.Run("click Loading_Manager.Show_Ad_Now", "click NavigationManager.BackToLobby", "wait 0.1", "click NavigationManager.PlayMiniGame1");
        Assert.Equal(new[] { 40f, 0f }, new[] { Saved(KittyConstants.CAT_ENERGY), Saved(KittyConstants.CAT_HUNGER) });
    }

    [Fact]
    public void TheCatCollectsAWaveWithTheJoystickAndTheTimerEndsWithTheReward()
    {
        using var game = new Game();
        PlayerPrefs.SetFloat(KittyConstants.CAT_HAPPINESS, 90f);
        PlayerPrefs.SetInt(KittyConstants.POINTS_SAVE, 5);
        game.ToMiniGame(1);
        game.Run("click M1GameManager.StartGame", "wait 1");
        // One second after StartGame the timer reads 59 of its 60, with eight collectibles and
        // eight spawn effects.
        Assert.Equal(8, Game.Active("Collectible(Clone)"));
        Assert.Equal(8, Player.Objects.Count(g => g.name == "SpawnFX(Clone)"));
        Assert.Equal("59", Game.Text("Timer"));

        game.Run("hold 100 200", "wait 0.1");
        // The cat's isRunning is read from the show command's printout: true while the hold lasts,
        // false after release.
        Assert.Contains("isRunning=True", game.Show());
        game.Run("wait 0.9", "release", "wait 1");
        Assert.Equal("8", Game.Text("Score"));
        Assert.Equal(8, Game.Active("Collectible(Clone)"));
        Assert.Contains("isRunning=False", game.Show());
        game.Run("hold 200 100", "wait 0.5", "release");
        Assert.InRange(Game.Get("Cat").transform.forward.x, 0.6f, 0.8f);

        // Since StartGame, 1 + 0.1 + 0.9 + 1 + 0.5 + 57 = 60.5 s have passed, so the timer reads
        // 0, yet the summary appears only within the next second.
        game.Run("wait 57");
        Assert.Equal("0", Game.Text("Timer"));
        Assert.False(GameObject.Find("UISummary"));
        game.Run("wait 1");
        Assert.True(GameObject.Find("UISummary"));
        Assert.Equal("Congratulations! You got 8 points!\nLittle kitty is so happy playing with you", Game.Text("Summary"));
        // Happiness goes from 90 to 100, and points from 5 to 13, the 8 just scored added.
        Assert.Equal(100f, Saved(KittyConstants.CAT_HAPPINESS));
        Assert.Equal(13, PlayerPrefs.GetInt(KittyConstants.POINTS_SAVE, 0));
    }

    [Fact]
    public void RestartReloadsTheMinigameThroughTheLoaderAndBackGoesToTheLobby()
    {
        using var game = new Game();
        game.ToMiniGame(1);
        game.Run("click M1GameManager.StartGame", "wait 1", "hold 100 200", "wait 0.5", "release");
        Assert.NotEqual("0", Game.Text("Score"));
        game.Run("click NavigationManager.RestartLevel");
        Assert.True(GameObject.Find("Loading_Screen"));
        // The restart passes through the loading screen, so level 3 is loaded again only after
        // this wait.
        game.Run("wait 0.6");
        Assert.Equal(3, Application.loadedLevel);
        // Score 0 and timer 60 show that the reload reset the minigame.
        Assert.Equal(new[] { "0", "60" }, new[] { Game.Text("Score"), Game.Text("Timer") });
        game.Run("click Loading_Manager.Show_Ad_Now", "click M1GameManager.StartGame", "wait 1");
        Assert.Equal("59", Game.Text("Timer"));

        game.Run("click NavigationManager.BackToLobby", "wait 0.1");
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void TheTimelinePlaysWhileTheCatIsInItsZone()
    {
        using var game = new Game();
        game.ToMiniGame(1);
        PlayableDirector director = Game.Get("TimelineZone").GetComponent<PlayableDirector>();
        // The first hold keeps the director playing; the second, held longer and then released,
        // leaves it paused.
        game.Run("hold 100 0", "wait 0.3");
        Assert.Equal(PlayState.Playing, director.state);
        game.Run("hold 100 200", "wait 0.5", "release");
        Assert.Equal(PlayState.Paused, director.state);
    }
}
