// The console player: does the engine's part for a person at a terminal. It loads the scene, then reads one
// command a line on standard input (wait S, click NAME [N], tap X Y, key escape, look) until input ends or the
// game quits. `dotnet run --project example -- prefs.txt` keeps PlayerPrefs in that file across runs.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Player
{
    public static void Wait(float seconds) { Host.Run(seconds); }

    /// <summary>Clicks the Nth active button whose GameObject has the name; false when there is none.</summary>
    public static bool Click(string name, int n = 1)
    {
        var button = Object.FindObjectsOfType<Button>().Where(b => b.enabled && b.name == name).ElementAtOrDefault(n - 1);
        if (button == null)
            return false;
        Host.Step(button.onClick.Invoke);
        return true;
    }

    public static void Tap(float x, float y) { Host.Tap(x, y); }

    public static void Escape() { Host.Key(KeyCode.Escape); }

    /// <summary>The screen's stand-in: sprites with their positions, texts, buttons and images' fill.</summary>
    public static string Look()
    {
        var screen = new StringBuilder();
        foreach (var s in Object.FindObjectsOfType<SpriteRenderer>().Where(s => s.enabled))
            screen.AppendLine("sprite " + s.name + " " + s.transform.position);
        foreach (var t in Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text != ""))
            screen.AppendLine("text " + t.name + ": " + t.text);
        foreach (var b in Object.FindObjectsOfType<Button>().Where(b => b.enabled))
            screen.AppendLine("button " + b.name);
        foreach (var i in Object.FindObjectsOfType<Image>().Where(i => i.enabled))
            screen.AppendLine("image " + i.name + " fill " + i.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
        return screen.ToString();
    }

    public static void Command(string line)
    {
        var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        Func<int, float> number = i => float.Parse(words[i], CultureInfo.InvariantCulture);
        try
        {
            switch (words.FirstOrDefault())
            {
                case "wait": Wait(number(1)); return;
                case "click":
                    if (!Click(words[1], words.Length > 2 ? (int)number(2) : 1))
                        Console.WriteLine("no active button " + words[1]);
                    return;
                case "tap": Tap(number(1), number(2)); return;
                case "key" when words.Length > 1 && words[1] == "escape": Escape(); return;
                case "look": Console.Write(Look()); return;
                case null: return;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
        }
        Console.WriteLine("commands: wait S | click NAME [N] | tap X Y | key escape | look");
    }

    static void Main(string[] args)
    {
        string prefs = args.FirstOrDefault();
        if (prefs != null)
            PlayerPrefs.LoadFile(prefs);
        Scene.Load();
        string line;
        while (!Host.Quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Command(line);
        }
        if (prefs != null)
            PlayerPrefs.SaveFile(prefs);
    }
}
