// The host: does Unity's part for the game's scripts. Starts the promotion server, builds the
// scenes, loads level 0 and runs the commands typed on standard input until it ends.
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        using var promo = new PromoServer();
        HttpClient.DefaultProxy = promo.Proxy;
        Scenes.Register();
        Player.Load(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + (e.InnerException ?? e).Message);
            }
        }
        Player.Quit();
    }

    /// <summary>
    /// Runs one command: wait S, click Type.Method [arg], tap X Y, hold X Y, release or show.
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "wait":
                for (int i = (int)Math.Round(Number(words[1]) / Time.deltaTime); i > 0; i--) Player.Frame();
                break;
            case "click":
                Click(words[1], words.Skip(2).ToArray());
                break;
            case "tap":
                Input.SetPointer(Point(words), true);
                Player.Frame();
                Input.SetPointer(Point(words), false);
                break;
            case "hold":
                Input.SetPointer(Point(words), true);
                break;
            case "release":
                Input.SetPointer(Input.mousePosition, false);
                break;
            case "show":
                Show();
                break;
            case null:
                break;
            default:
                Console.WriteLine("Unknown command: " + line);
                break;
        }
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);
    static Vector3 Point(string[] words) => new Vector3(Number(words[1]), Number(words[2]), 0f);

    /// <summary>
    /// Presses a UI button: calls that public method of the active script of that type.
    /// </summary>
    static void Click(string target, string[] args)
    {
        string[] names = target.Split('.');
        Type type = typeof(MMainManager).Assembly.GetTypes().First(t => t.Name == names[0]);
        Component script = Player.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent(type)).First(c => c != null);
        MethodInfo method = type.GetMethod(names[1]);
        method.Invoke(script, method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
    }

    /// <summary>
    /// Prints what the screen would show: each active object with its position and state, the
    /// lobby cat's skin and the PlayerPrefs.
    /// </summary>
    static void Show()
    {
        foreach (GameObject g in Player.Objects.Where(g => g.activeInHierarchy))
        {
            string[] states =
            {
                g.GetComponent<Text>() is Text t ? "text \"" + t.text?.Replace("\n", "\\n") + "\"" : null,
                g.GetComponent<Slider>() is Slider s ? "slider " + s.value : null,
                g.GetComponent<Image>() is Image i ? "image " + i.color : null,
                g.GetComponent<RawImage>() is RawImage r ? "texture " + r.texture?.name : null,
                g.GetComponent<CanvasGroup>() is CanvasGroup c ? "alpha " + c.alpha : null,
                g.GetComponent<Animator>() is Animator a ? "animator " + a : null,
                g.GetComponent<PlayableDirector>() is PlayableDirector d ? "timeline " + d.state : null,
            };
            Console.WriteLine(string.Join(" ", new[] { g.name, g.transform.position.ToString() }.Concat(states.Where(x => x != null))));
        }
        if (Application.loadedLevel == 2) Console.WriteLine("Cat skin: " + Scenes.CatSkin.mainTexture?.name);
        Console.WriteLine("PlayerPrefs: " + string.Join(", ", PlayerPrefs.Saved.Select(p => p.Key + "=" + p.Value)));
    }
}
