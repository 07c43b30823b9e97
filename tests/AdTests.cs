/*
 * Drives the game's ad and cross-promotion flows with scripted commands: a rewarded video that is
 * declined and then watched, interstitial and video ads shown by the loader, and the launch
 * screen's promoted game. Each test builds a fresh Game, which clears PlayerPrefs and the ad
 * statics and loads level 0, then checks stars in PlayerPrefs, UI texts and tints, which objects
 * are active, and what the game printed.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Xml.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdTests
{
    static int Points => PlayerPrefs.GetInt(KittyConstants.POINTS_SAVE, 0);

    [Fact]
    public void AWatchedVideoGivesOneHundredFiftyStarsAndADeclinedOneNothing()
    {
        using var game = new Game();
        // The preset 400 stars is the baseline: declining must leave 400, and watching must raise
        // it by 150 to 550.
        PlayerPrefs.SetInt(KittyConstants.POINTS_SAVE, 400);
        game.ToLobby();
        game.Run("click MButtonProxy.PShowRewardedVideo");
        Assert.True(GameObject.Find("VideoOffer"));
        game.Run("click UnityAdsControl.VideoAdDeclinePlay");
        Assert.False(GameObject.Find("VideoOffer"));
        Assert.Equal(400, Points);
        // The first prop button's tint is checked both ways, gray with 400 stars and white after
        // the reward.
        Assert.Equal(Color.gray, Game.Tint("PropButton1"));

        game.Run("click MButtonProxy.PShowRewardedVideo", "click UnityAdsControl.VideoAdPlay");
        Assert.False(GameObject.Find("VideoOffer"));
        Assert.Equal(550, Points);
        Assert.Equal("550", Game.Text("Stars"));
        Assert.Equal(Color.white, Game.Tint("PropButton1"));
    }

    [Fact]
    public void TheLoaderShowsAnAdFromEitherNetworkAndClosesItsScreens()
    {
        using var game = new Game();
        game.ToLobby();
        game.Run("click MMainManager.CheckMG3Ads");
        Assert.True(GameObject.Find("Button_ScreenMain"));
        game.Run("click NavigationManager.PlayMiniGame1", "wait 1");
        Assert.True(GameObject.Find("Button_Screen") && GameObject.Find("Loading_Screen"));

        // Kept so the checks below can show that a new interstitial took the place of the shown
        // one.
        InterstitialAd first = Ad.interstitial;
        game.Run("click Loading_Manager.Show_Ad_Now");
        Assert.False(GameObject.Find("Loading_Screen") || GameObject.Find("Black_Screen"));
        Assert.Contains(" shown", game.Output);
        // Each show may print another network's ad, so showing repeats, up to 200 times, until the
        // interstitial's line appears.
        for (int i = 0; i < 200 && !game.Output.Contains("Ad interstitial shown"); i++) game.Run("click Loading_Manager.Show_Ad_Now");
        Assert.NotSame(first, Ad.interstitial);
        Assert.True(Ad.interstitial.IsLoaded());

        game.Run("click NavigationManager.RestartLevel");
        Assert.True(GameObject.Find("Loading_Screen"));
        game.Run("click Loading_Manager.ShowAdInstant");
        Assert.False(GameObject.Find("Loading_Screen") || GameObject.Find("Black_Screen"));
        // TrimEnd drops the final newline so EndsWith can check that the video ad was the last
        // thing printed.
        Assert.EndsWith("Ad video video shown", game.Output.TrimEnd());

        // A loader with no ad scripts beside it closes its loading screen without an ad.
        Player.Quit();
        // Quit destroyed every object, so this loader stands alone, with its four screens wired by
        // hand.
        Loading_Manager loader = new GameObject("Loader").AddComponent<Loading_Manager>();
        loader.Loading_Screen = new GameObject("Loading_Screen");
        loader.Black_Screen = new GameObject("Black_Screen");
        loader.Button_Screen = new GameObject("Button_Screen");
        loader.Button_ScreenMain = new GameObject("Button_ScreenMain");
        // The output length before the click; the same length afterwards proves nothing was
        // printed.
        int shown = game.Output.Length;
        game.Run("click Loading_Manager.Show_Ad_Now");
        Assert.False(loader.Loading_Screen.activeSelf);
        Assert.Equal(shown, game.Output.Length);
    }

    [Fact]
    public void TheLaunchScreenPromotesAGameFromTheDownloadedList()
    {
        using var game = new Game();
        game.Run("wait 2");
        // The promoted entry is looked up by the shown promo text in the copy of onemb.xml beside
        // the test binaries; Single fails if none or several match.
        XElement promoted = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "promo", "onemb.xml")).Root.Elements("game")
            .Single(g => g.Element("promoText").Value == Game.Text("PromoText"));
        Assert.Equal(promoted.Element("thumbURL").Value, Game.Get("PromoImage").GetComponent<RawImage>().texture.name);
        Assert.Equal(1f, Game.Get("Promo").GetComponent<CanvasGroup>().alpha);
        game.Run("click CrossPromo.goPromoGame");
        Assert.Contains("Opening " + promoted.Element("Link").Value, game.Output);

        // A failed download is logged and the panel stays hidden.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port);
        closed.Stop();
        // Leaving for the lobby and returning to the launch scene makes it download the list
        // again, now through the refused proxy.
        game.Run("click NavigationManager.BackToLobby", "wait 0.1", "click NavigationManager.NavToLaunch", "wait 0.1");
        Assert.Contains("ERROR: ", game.Output);
        Assert.Equal(0f, Game.Get("Promo").GetComponent<CanvasGroup>().alpha);
    }
}
