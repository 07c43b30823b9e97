/*
 * Each test drives the lobby through a Game harness inside a using block. It seeds PlayerPrefs
 * before ToLobby, so the lobby loads those saved stats and points. It then advances time and input
 * with Run commands ("wait", "click", "tap") and checks sliders, texts, active clone counts and
 * the values written back to PlayerPrefs. ClaimGift is the one shared helper.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests
{
    [Fact]
    public void StatsShowWhatIsSavedAndDecayEveryFiveSeconds()
    {
        using var game = new Game();
        PlayerPrefs.SetFloat(KittyConstants.CAT_HAPPINESS, 50f);
        PlayerPrefs.SetFloat(KittyConstants.CAT_HUNGER, 40f);
        PlayerPrefs.SetInt(KittyConstants.POINTS_SAVE, 7);
        game.ToLobby();
        // Energy was not seeded and still reads 100.
        Assert.Equal(new[] { 50f, 40f, 100f }, new[] { Game.Slider("Happiness"), Game.Slider("Hunger"), Game.Slider("Energy") });
        Assert.Equal(new[] { "7", "7" }, new[] { Game.Text("Stars"), Game.Text("StoreStars") });

        // Five seconds take happiness from 50 to 49.2 (-0.8) and hunger from 40 to 39.4 (-0.6).
        // The same values are saved back to PlayerPrefs, compared to three decimal places.
        game.Run("wait 5");
        Assert.Equal(49.2f, Game.Slider("Happiness"), 3);
        Assert.Equal(39.4f, Game.Slider("Hunger"), 3);
        Assert.Equal(49.2f, PlayerPrefs.GetFloat(KittyConstants.CAT_HAPPINESS, 0f), 3);
        Assert.Equal(39.4f, PlayerPrefs.GetFloat(KittyConstants.CAT_HUNGER, 0f), 3);
    }

    [Fact]
    public void CatWalksToEatAndSleepAndPlayStopsBoth()
    {
        using var game = new Game();
        PlayerPrefs.SetFloat(KittyConstants.CAT_HUNGER, 50f);
        PlayerPrefs.SetFloat(KittyConstants.CAT_ENERGY, 50f);
        game.ToLobby();
        game.Run("click CatCommands.DoFeed", "wait 10");
        Vector3 away = Game.Get("Bowl").transform.position - Game.Get("Cat").transform.position;
        // Only x and z count. A squared distance of at most 16 means the cat stopped within 4
        // units of the bowl.
        Assert.InRange(away.x * away.x + away.z * away.z, 0f, 16f);
        Assert.Contains("isMoving=False isEating=True", game.Show());
        float hunger = Game.Slider("Hunger");
        game.Run("wait 4");
        // While the cat eats, hunger rises rather than decays.
        Assert.True(Game.Slider("Hunger") > hunger);

        game.Run("click CatCommands.DoSleep", "wait 25");
        Assert.Contains("isSleeping=True", game.Show());
        // Starting from 50, sleep adds at least 5 energy within 25 seconds.
        Assert.True(Game.Slider("Energy") >= 55f);

        game.Run("click CatCommands.DoPlay", "wait 10");
        Assert.Contains("isSleeping=False isMoving=False isEating=False", game.Show());
        float energy = Game.Slider("Energy");
        hunger = Game.Slider("Hunger");
        game.Run("wait 20");
        // After Play, energy holds steady for 20 seconds while hunger keeps falling.
        Assert.Equal(energy, Game.Slider("Energy"));
        Assert.True(Game.Slider("Hunger") < hunger);
    }

    static void ClaimGift(Game game)
    {
        // Seven taps at (0, 3) hit the gift: six scratches, then the claiming tap.
        for (int i = 0; i < 7; i++) game.Run("tap 0 3");
    }

    [Fact]
    public void GiftTakesSixScratchesThenTheClaimGivesAStarAndANewGift()
    {
        using var game = new Game();
        game.ToLobby();
        game.Run("click MMainManager.StartMiniGame3", "wait 0.2");
        // The gift appears between 0.2 and 0.4 seconds after the gift game starts.
        Assert.Equal(0, Game.Active("Gift(Clone)"));
        game.Run("wait 0.2");
        Assert.Equal(1, Game.Active("Gift(Clone)"));

        for (int i = 0; i < 6; i++) game.Run("tap 0 3");
        Assert.Equal(6, game.Count("Gift plays scratch"));
        Assert.Equal(6, Game.Active("ScratchFX(Clone)"));
        string screen = game.Show();
        Assert.Contains("Cat (0, 0.5, 0) animator trigger isScratching", screen);
        Assert.Contains("Gift(Clone) (0, 3, -2) animator trigger isTapped", screen);
        game.Run("wait 1");
        // Every ScratchFX clone is gone within one second.
        Assert.Equal(0, Game.Active("ScratchFX(Clone)"));

        // The seventh tap claims the gift. It shows 1 star, saves 1 point and spawns a HudText
        // clone under HUD.
        game.Run("tap 0 3");
        Assert.Equal("1", Game.Text("Stars"));
        Assert.Equal(1, PlayerPrefs.GetInt(KittyConstants.POINTS_SAVE, 0));
        Assert.Equal("HUD", Game.Get("HudText(Clone)").transform.parent.gameObject.name);
        Assert.Equal(1, Game.Active("HudText(Clone)"));

        game.Run("wait 0.4");
        // After 0.4 seconds a fresh gift again needs six scratches before a claim adds the second
        // star.
        for (int i = 0; i < 6; i++) game.Run("tap 0 3");
        Assert.Equal("1", Game.Text("Stars"));
        game.Run("tap 0 3");
        Assert.Equal("2", Game.Text("Stars"));
    }

    [Fact]
    public void ClaimingAGiftLeavesTheStatsTicking()
    {
        using var game = new Game();
        PlayerPrefs.SetFloat(KittyConstants.CAT_HUNGER, 50f);
        game.ToLobby();
        // Feeding is started before the gift game, and the 0.4 second wait lets the gift appear
        // before ClaimGift taps it.
        game.Run("click CatCommands.DoFeed", "wait 10", "click MMainManager.StartMiniGame3", "wait 0.4");
        ClaimGift(game);
        Assert.Equal("1", Game.Text("Stars"));
        float hunger = Game.Slider("Hunger"), happiness = Game.Slider("Happiness");
        // Hunger still rises from eating and happiness still decays after the claim.
        game.Run("wait 6");
        Assert.True(Game.Slider("Hunger") > hunger);
        Assert.True(Game.Slider("Happiness") < happiness);
    }

    [Fact]
    public void NavigationGoesBetweenLaunchAndLobbyKeepingTheManagers()
    {
        using var game = new Game();
        game.Run("wait 2", "click NavigationManager.BackToLobby");
        Assert.True(GameObject.Find("LoadingPanel"));
        game.Run("wait 0.1");
        // BackToLobby shows LoadingPanel at once and reaches level 2 within 0.1 seconds.
        Assert.Equal(2, Application.loadedLevel);
        Assert.True(GameObject.Find("MainManager"));

        game.Run("click NavigationManager.NavToLaunch", "wait 0.1");
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(GameObject.Find("Promo"));
        // A single Managers object after going lobby to launch means returning does not duplicate
        // it.
        Assert.Single(Player.Objects, g => g.name == "Managers");
    }
}
