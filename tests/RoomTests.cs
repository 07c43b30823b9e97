/*
 * These tests cover the room side of the lobby: messes that catch up for time away and spawn on a
 * timer, furniture bought with points, and the skin store. Time away is seeded as a DateTime.Now
 * offset, saved with ToString under KEY_OLD_TIMESTAMP before ToLobby. Points and ActiveSkin read
 * PlayerPrefs, so checks see what was saved rather than what is displayed. Game.Active counts
 * active clones only, while Player.Objects also sees pooled inactive ones.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoomTests
{
    const string LeftAt = "KEY_OLD_TIMESTAMP";

    static int Points => PlayerPrefs.GetInt(KittyConstants.POINTS_SAVE, 0);

    [Fact]
    public void MessesCatchUpForMinutesAwaySpawnOnATimerUpToTheCapAndGoBackToThePoolWhenTapped()
    {
        using var game = new Game();
        // Two minutes away yields two messes on load.
        PlayerPrefs.SetString(LeftAt, DateTime.Now.AddMinutes(-2).ToString());
        game.ToLobby();
        Assert.Equal(2, Game.Active("Poop(Clone)"));
        // Each further minute spawns one mess; two 30 second waits make the fourth.
        game.Run("wait 60");
        Assert.Equal(3, Game.Active("Poop(Clone)"));
        game.Run("wait 30", "wait 30");
        Assert.Equal(4, Game.Active("Poop(Clone)"));

        // Every mess raycasts in its own Update, so one tap clears all the messes stacked there.
        GameObject mess = Player.Objects.First(g => g.name == "Poop(Clone)");
        // Only x is compared, so messes that share the tapped one's x count as stacked.
        int stacked = Player.Objects.Count(g => g.name == mess.name && g.transform.position.x == mess.transform.position.x);
        game.Tap(mess);
        Assert.Equal(4 - stacked, Game.Active("Poop(Clone)"));
        Assert.Equal(stacked, Game.Active("PoopFX(Clone)"));
        Assert.Equal(stacked, game.Count("PoopManager plays tap"));
        game.Run("wait 30");
        // One new mess spawns after 30 seconds, yet the total stays at 4 clones, so tapped messes
        // are reused from the pool. With stacked = 1, the active count goes 4, 3, 4.
        Assert.Equal(5 - stacked, Game.Active("Poop(Clone)"));
        Assert.Equal(4, Player.Objects.Count(g => g.name == "Poop(Clone)"));

        game.Run("click NavigationManager.NavToLaunch", "wait 0.1", "click NavigationManager.BackToLobby", "wait 0.1");
        // Coming back after well under a minute away shows no active messes.
        Assert.Equal(0, Game.Active("Poop(Clone)"));
    }

    [Fact]
    public void AnHourAwayCountsSixtyMinutes()
    {
        using var game = new Game();
        PlayerPrefs.SetString(LeftAt, DateTime.Now.AddHours(-1).ToString());
        game.ToLobby();
        // An hour away still gives only 4, the same cap the timer reached.
        Assert.Equal(4, Game.Active("Poop(Clone)"));
    }

    [Fact]
    public void FurnitureIsBoughtForFiveHundredPointsOnceAndOnlyWithEnoughPoints()
    {
        using var game = new Game();
        PlayerPrefs.SetInt(KittyConstants.POINTS_SAVE, 620);
        game.ToLobby();
        // Prop0 starts bought; Prop2 costs 500 and its button is white because 620 covers it.
        Assert.True(Game.Get("Prop0").activeSelf);
        Assert.False(Game.Get("Prop2").activeSelf);
        Assert.Equal(new[] { "Bought", "500" }, new[] { Game.Text("PropPrice0"), Game.Text("PropPrice2") });
        Assert.Equal(Color.white, Game.Tint("PropButton2"));

        // Unlocking an already bought item takes no points.
        game.Run("click MFurnitureManager.UnlockItem 0");
        Assert.Equal(620, Points);
        game.Run("click MFurnitureManager.UnlockItem 2");
        // 620 - 500 = 120.
        Assert.Equal(120, Points);
        Assert.True(Game.Get("Prop2").activeSelf);
        Assert.Equal("Bought", Game.Text("PropPrice2"));
        Assert.Equal("120", Game.Text("Stars"));
        Assert.Equal(1, game.Count("FurnitureManager plays purchase"));

        game.Run("click MFurnitureManager.UnlockItem 1", "click MFurnitureManager.UnlockItem 2");
        // The purchase sound played once over four clicks, so each click that bought nothing (item
        // 0, item 1 at 120 points, item 2 again) played the insufficient sound.
        Assert.Equal(3, game.Count("FurnitureManager plays insufficient"));
        Assert.Equal(120, Points);
        Assert.False(Game.Get("Prop1").activeSelf);

        game.Run("click NavigationManager.NavToLaunch", "wait 0.1", "click NavigationManager.BackToLobby", "wait 0.1");
        // The purchase survives a reload; with 120 points the unaffordable item 1 is tinted gray.
        Assert.True(Game.Get("Prop2").activeSelf);
        Assert.Equal(Color.white, Game.Tint("PropButton2"));
        Assert.Equal(Color.gray, Game.Tint("PropButton1"));
    }

    static int ActiveSkin => PlayerPrefs.GetInt(KittyConstants.ACTIVE_SKIN, 0);

    [Fact]
    public void SkinsAreBrowsedUnlockedForFiveHundredStarsAndActivated()
    {
        using var game = new Game();
        PlayerPrefs.SetInt(KittyConstants.POINTS_SAVE, 400);
        // The unlock key is the prefix joined to the skin index, so this marks skin 1 unlocked.
        PlayerPrefs.SetInt(KittyConstants.CAT_UNLOCK_KEY + 1, 1);
        PlayerPrefs.SetInt(KittyConstants.ACTIVE_SKIN, 1);
        game.ToLobby();
        Assert.Equal("skin1", Scenes.CatSkin.mainTexture.name);
        game.Run("click MSkinManager.ShowStore");
        Assert.Equal(new[] { false, true, true }, new[] { "MainPanel", "StorePanel", "StoreItemPanel" }.Select(n => Game.Get(n).activeSelf));
        Assert.Equal("ACTIVE", Game.Text("UnlockLabel"));

        // Next previews skin2 at once, but activating it with 400 of 500 stars changes neither
        // points nor the active skin.
        game.Run("click MSkinManager.BtnNextPressed", "click MSkinManager.OnActivateOrUnlock");
        Assert.Equal("skin2", Scenes.CatSkin.mainTexture.name);
        Assert.Equal("UNLOCK\n500", Game.Text("UnlockLabel"));
        Assert.Equal(400, Points);
        Assert.Equal(1, ActiveSkin);

        game.Run("click MButtonProxy.PShowRewardedVideo", "click UnityAdsControl.VideoAdPlay", "click MSkinManager.OnActivateOrUnlock");
        // The rewarded video brings 400 to 550, and unlocking for 500 leaves 50. Unlocking also
        // activates skin 2.
        Assert.Equal(50, Points);
        Assert.Equal("50", Game.Text("StoreStars"));
        Assert.Equal("ACTIVE", Game.Text("UnlockLabel"));
        Assert.Equal(2, ActiveSkin);

        game.Run("click MSkinManager.BtnNextPressed");
        // Next after skin2 wraps to skin0, which is unlocked but not active, hence ACTIVATE.
        Assert.Equal("skin0", Scenes.CatSkin.mainTexture.name);
        Assert.Equal("ACTIVATE", Game.Text("UnlockLabel"));
        game.Run("click MSkinManager.BtnNextPressed", "click MSkinManager.OnActivateOrUnlock");
        Assert.Equal("ACTIVE", Game.Text("UnlockLabel"));
        Assert.Equal(1, ActiveSkin);

        // Prev twice from skin1 previews skin0 then skin2. Hiding the store shows the active skin1
        // texture again.
        game.Run("click MSkinManager.BtnPrevPressed", "click MSkinManager.BtnPrevPressed", "click MSkinManager.HideStore");
        Assert.Equal("skin1", Scenes.CatSkin.mainTexture.name);
        Assert.Equal(new[] { true, false, false }, new[] { "MainPanel", "StorePanel", "StoreItemPanel" }.Select(n => Game.Get(n).activeSelf));
    }
}
