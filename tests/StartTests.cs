/*
 * These tests check that the splash scene, level 0, gives way to the launch scene, level 1,
 * between 0.9 and 1.1 seconds. AutoLoad is then gone and a Managers object carries the loading, ad
 * and ads-control components.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void SplashLoadsLaunchAfterOneSecondAndKeepsTheManagers()
    {
        using var game = new Game();
        game.Run("wait 0.9");
        Assert.Equal(0, Application.loadedLevel);
        Assert.True(GameObject.Find("AutoLoad"));

        game.Run("wait 0.2");
        Assert.Equal(1, Application.loadedLevel);
        Assert.False(GameObject.Find("AutoLoad"));
        GameObject managers = GameObject.Find("Managers");
        Assert.True(managers.GetComponent<Loading_Manager>() && managers.GetComponent<Ad>() && managers.GetComponent<UnityAdsControl>());
    }
}
