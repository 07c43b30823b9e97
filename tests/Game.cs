// Starts the game as a new process would, drives it through the example's scenes and commands,
// and collects what it prints.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test makes one Game and disposes it; the assembly attribute above runs tests one at a time,
/// since the engine's lists, PlayerPrefs and the console are shared statics.
/// </summary>
sealed class Game : IDisposable
{
    /// <summary>
    /// One promo server for all tests, made with the class; each Game points HttpClient's default
    /// proxy at it.
    /// </summary>
    static readonly PromoServer sPromo = new PromoServer();
    /// <summary>
    /// The real console, restored in Dispose.
    /// </summary>
    readonly TextWriter mConsole = Console.Out;
    readonly StringWriter mOutput = new StringWriter();

    public Game()
    {
        // Clears whatever an earlier test left before level 0 is built.
        Player.Quit();
        PlayerPrefs.DeleteAll();
        // The game's statics as a new process has them.
        Ad.interstitial = null;
        HttpClient.DefaultProxy = sPromo.Proxy;
        Console.SetOut(mOutput);
        // Scene builders must be registered before Load(0) looks up the level-0 builder.
        Scenes.Register();
        Player.Load(0);
    }

    public string Output => mOutput.ToString();

    /// <summary>
    /// Counts printed lines equal to the text, trailing whitespace such as a carriage return
    /// ignored.
    /// </summary>
    public int Count(string line) => Output.Split('\n').Count(l => l.TrimEnd() == line);

    public void Run(params string[] commands)
    {
        foreach (string command in commands) Program.Run(command);
    }

    public string Show()
    {
        // Only what this show prints is returned, cut from the output length taken before it.
        int start = Output.Length;
        Run("show");
        return Output.Substring(start);
    }

    public void Tap(GameObject target) =>
        Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", target.transform.position.x, target.transform.position.y));

    public void ToLobby() => Run("wait 2", "click NavigationManager.BackToLobby", "wait 0.1");

    public void ToMiniGame(int number)
    {
        ToLobby();
        // The one-second wait lets the loader reach the minigame, and Show_Ad_Now then closes its
        // loading screen.
        Run("click NavigationManager.PlayMiniGame" + number, "wait 1", "click Loading_Manager.Show_Ad_Now");
    }

    /// <summary>
    /// The newest object of that name, active or not.
    /// </summary>
    public static GameObject Get(string name) => Player.Objects.Last(g => g.name == name);

    public static int Active(string name) => Player.Objects.Count(g => g.name == name && g.activeInHierarchy);
    public static string Text(string name) => Get(name).GetComponent<Text>().text;
    public static float Slider(string name) => Get(name).GetComponent<Slider>().value;
    public static Color Tint(string name) => Get(name).GetComponent<Image>().color;

    public void Dispose()
    {
        // Destroys every object so the next Game starts empty, then gives the console back.
        Player.Quit();
        Console.SetOut(mConsole);
    }
}
