/*
 * These tests play the runner mini game, level 4, in steps of 0.02 seconds. Start clicks StartGame
 * on the game manager and then on the spawner. JumpObstacles auto-plays: it jumps only when the
 * cat is low and an active obstacle is just ahead. That keeps a run alive long enough to observe
 * pooling, scenery wrapping, star pickups and the end screen.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunnerTests
{
    static Vector3 At(string name) => Game.Get(name).transform.position;

    static void Start(Game game) => game.Run("click RunnerGameManager.StartGame", "click RunnerSpawner.StartGame");

    /// <summary>
    /// Presses jump while the cat is grounded and an obstacle is about to reach it, frame by
    /// frame, until the condition holds or the time is up.
    /// </summary>
    static void JumpObstacles(Game game, float seconds, Func<bool> until)
    {
        // The loop runs seconds × 50 frames of 0.02 seconds, for example 30 seconds gives at most
        // 1500. until is checked before every frame.
        for (int frame = 0; frame < seconds * 50 && !until(); frame++)
        {
            // The window x in (1.2, 3.2] is just ahead of the cat and times the jump.
            bool near = Player.Objects.Any(g => g.name == "Obstacle(Clone)" && g.activeSelf && g.transform.position.x > 1.2f && g.transform.position.x <= 3.2f);
            // A y below 1 means grounded, so jump is never pressed mid-air.
            if (near && At("Cat").y < 1f) game.Run("click CatRunnerMovement.DoJump true");
            game.Run("wait 0.02");
        }
    }

    [Fact]
    public void PlayingTheRunnerTakesTheCostAndLoadsItBehindTheLoadingScreen()
    {
        using var game = new Game();
        game.ToLobby();
        game.Run("click NavigationManager.PlayMiniGame2");
        // Starting the runner takes 5 energy from the default 100 before the scene loads.
        Assert.Equal(95f, PlayerPrefs.GetFloat(KittyConstants.CAT_ENERGY, 0f));
        Assert.True(GameObject.Find("Loading_Screen"));
        game.Run("wait 0.6");
        Assert.Equal(4, Application.loadedLevel);
        Assert.True(GameObject.Find("Button_Screen"));
    }

    [Fact]
    public void AfterTheStartObstaclesComeAndGoBackToThePoolAndTheSceneryWraps()
    {
        using var game = new Game();
        game.ToMiniGame(2);
        game.Run("wait 1");
        Assert.Equal("0", Game.Text("Distance"));
        Assert.Equal(0, Game.Active("Obstacle(Clone)"));
        // Before Start nothing moves: distance 0, no obstacles, scenery at x 0.
        Assert.Equal(0f, At("Scenery0").x);

        Start(game);
        Assert.Contains("isRunning=True", game.Show());
        game.Run("wait 1");
        Assert.Equal("1", Game.Text("Distance"));
        GameObject first = Game.Get("Obstacle(Clone)");
        // The first obstacle spawns near x 20 and moves about 4 units per second: 20 - 4 = 16.
        // Scenery moves the same 4 units.
        Assert.InRange(first.transform.position.x, 15.9f, 16.1f);
        Assert.InRange(At("Scenery0").x, -4.1f, -3.9f);

        JumpObstacles(game, 30, () => !first.activeSelf);
        Assert.False(first.activeSelf);
        // From 20 to -80 is 100 units, or 25 seconds at 4 per second. Adding the first second
        // gives a distance of 25 or 26.
        Assert.True(first.transform.position.x < -80f);
        Assert.InRange(int.Parse(Game.Text("Distance")), 25, 26);
        // Unwrapped, scenery would be near -104 by now, so staying within ±50 shows it wraps.
        Assert.InRange(At("Scenery0").x, -50f, 50f);
        Assert.InRange(At("Scenery1").x, -50f, 50f);
        int clones = Player.Objects.Count(g => g.name == first.name);
        JumpObstacles(game, 3, () => Player.Objects.Any(g => g.name == first.name && g.activeSelf && g.transform.position.x > 19.9f));
        // A new obstacle at the spawn point does not raise the clone count, so obstacles are
        // reused.
        Assert.Equal(clones, Player.Objects.Count(g => g.name == first.name));
    }

    [Fact]
    public void AGroundedCatJumpsOverAnObstacleOnceAndCollectsTheStarsItTouches()
    {
        using var game = new Game();
        game.ToMiniGame(2);
        Start(game);
        game.Run("wait 0.02");
        GameObject first = Game.Get("Obstacle(Clone)");
        while (first.transform.position.x > 3.2f) game.Run("wait 0.02");
        game.Run("click CatRunnerMovement.DoJump true", "wait 0.2");
        Assert.True(At("Cat").y > 1f);
        Assert.Contains("isJumping=True", game.Show());
        float top = 0f;
        // The peak height is tracked until the obstacle passes behind the cat at x -1.
        for (int frame = 0; first.transform.position.x > -1f; frame++)
        {
            game.Run("wait 0.02");
            top = Math.Max(top, At("Cat").y);
        }
        Assert.False(GameObject.Find("UIGameEnd"));
        // A second press here plays no second jump sound, and 0.7 seconds later the cat is back
        // between y 0.5 and 1.
        game.Run("click CatRunnerMovement.DoJump true", "wait 0.7");
        Assert.Equal(1, game.Count("Cat plays jump"));
        Assert.InRange(top, 5f, 8f);
        Assert.InRange(At("Cat").y, 0.5f, 1f);
        Assert.Contains("isJumping=False", game.Show());

        int points = int.Parse(Game.Text("Points"));
        JumpObstacles(game, 60, () => Game.Text("Points") != points.ToString());
        Assert.InRange(int.Parse(Game.Text("Points")) - points, 1, 2);
        Assert.Equal(1, Game.Active("StarFX(Clone)"));
        GameObject touched = Player.Objects.Single(g => g.name == "Obstacle(Clone)" && Math.Abs(g.transform.position.x) < 1.5f);
        // The star on the touched obstacle is hidden once collected.
        Assert.False(touched.GetComponent<GiftObstacles>().powerUp.activeSelf);
    }

    [Fact]
    public void AnObstacleThatTouchesTheCatEndsTheRunWithTheReward()
    {
        using var game = new Game();
        PlayerPrefs.SetFloat(KittyConstants.CAT_HAPPINESS, 90f);
        PlayerPrefs.SetInt(KittyConstants.POINTS_SAVE, 5);
        game.ToMiniGame(2);
        Start(game);
        JumpObstacles(game, 60, () => Game.Text("Points") != "0");
        Assert.False(GameObject.Find("UIGameEnd"));
        // Without jumping for six seconds an obstacle reaches the cat and the end screen shows.
        game.Run("wait 6");
        Assert.True(GameObject.Find("UIGameEnd"));
        int points = int.Parse(Game.Text("Points"));
        Assert.True(points > 0);
        Assert.Equal($"Congratulations! You got {points} points!\nLittle kitty is so happy playing with you", Game.Text("Summary"));
        // Happiness goes from 90 to 100, and the run's points are added to the saved 5.
        Assert.Equal(100f, PlayerPrefs.GetFloat(KittyConstants.CAT_HAPPINESS, 0f));
        Assert.Equal(5 + points, PlayerPrefs.GetInt(KittyConstants.POINTS_SAVE, 0));

        string[] moving = { "Distance", "Obstacle(Clone)", "Scenery0", "Scenery1" };
        // These take the first four lines naming the moving objects; identical output two seconds
        // apart shows the world stopped.
        string Still() => string.Join("\n", game.Show().Split('\n').Where(l => moving.Any(l.StartsWith)).Take(4));
        string before = Still();
        game.Run("wait 2");
        Assert.Equal(before, Still());
    }
}
