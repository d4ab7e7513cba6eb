// What every test stands on: a fresh scene from the example, empty PlayerPrefs, the game's statics as at a
// process start, and what the game printed.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    readonly int exceptions = Host.Exceptions;

    protected GameTest()
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        ScoreManager.Reset();
        Advertisement.result = ShowResult.Finished;
        Advertisement.ready = true;
        ((System.Collections.IList)typeof(Social).GetField("scores", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        Social.localUser.GetType().GetProperty("authenticated").SetValue(Social.localUser, false);
        typeof(HubController).GetField("isNewGame", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
        typeof(HubController).GetField("lastHighScore", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, -1);
        Scene.Load();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.Equal(exceptions, Host.Exceptions);
    }

    /// <summary>What the game printed since the last call.</summary>
    protected string Printed()
    {
        var text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    protected static T Find<T>() where T : Object { return Object.FindObjectsOfType<T>().FirstOrDefault(); }

    protected static GameManager Game { get { return GameManager.Instance; } }

    /// <summary>Launch, then Play; the first game's tutorial is done unless asked for.</summary>
    protected static void StartGame(bool tutorialDone = true)
    {
        if (tutorialDone)
            PlayerPrefs.SetInt("TutorialDialogueStep_GameplayIntro", 1);
        if (Find<HubController>() == null)
            Player.Wait(3);
        Player.Wait(1);
        Assert.True(Player.Click("play"));
    }

    protected static Earthspawn[] Twins { get { return Object.FindObjectsOfType<Earthspawn>(); } }

    protected static void Hit(Enemy twin) { Player.Tap(twin.transform.position.x, twin.transform.position.y); }

    /// <summary>Plays for the time given, tapping every twin that has crossed x 2.</summary>
    protected static void PlayFor(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.1f)
        {
            foreach (var twin in Twins.Where(e => e.transform.position.x < 2))
                Hit(twin);
            Player.Wait(0.1f);
        }
    }

    protected static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }
}
