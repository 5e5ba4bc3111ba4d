/*
 * Starts the game the way the host does and drives it with text commands, for the play-through
 * tests. Start clears every piece of shared static state (engine, PlayerPrefs, network
 * reachability, analytics events, ads, scene roots), loads the Splash scene and runs 0.1 s, so it
 * must come before any other call. Do passes each command to Commands with one shared writer and
 * returns all of their output. Find, Match, User and Opponent reach live objects by scene path and
 * by non-public fields, and they throw if these are missing.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Game.Presentation;
using Game.View;
using GoogleMobileAds.Api;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;

// The game as the host starts it, driven by a player's commands.
static class World
{
    public static void Start()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        // Every run starts online; tests switch with the offline and online commands.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Amplitude.Instance.events.Clear();
        RewardBasedVideoAd.Instance = new RewardBasedVideoAd();
        BannerView.Made.Clear();
        BannerView.FailuresToCome = 0;
        // Roots from the previous run are cleared before the scenes are registered again, so Find
        // cannot return stale objects.
        Scenes.Roots.Clear();
        Scenes.Register();
        SceneManager.LoadScene("Splash");
        Engine.Run(0.1f);
    }

    public static string Do(params string[] commands)
    {
        var output = new StringWriter();
        // Commands run in order, and all of their output goes into one string.
        commands.ToList().ForEach(command => Commands.Run(command, output));
        return output.ToString();
    }

    public static string Look()
    {
        return Do("look");
    }

    public static List<string> Events()
    {
        return Amplitude.Instance.events.Select(e => e.Key).ToList();
    }

    public static Dictionary<string, object> Event(string name)
    {
        // Returns the most recent event with that name; throws if there is none.
        return Amplitude.Instance.events.Last(e => e.Key == name).Value;
    }

    public static GameObject Find(string path)
    {
        // The first root that contains the path wins.
        return Scenes.Roots.Select(root => Scenes.Find(root, path)).First(found => found != null);
    }

    // Skips the tutorial, plays and waits for the ready prompt to end.
    public static void StartMatch()
    {
        Start();
        // Same steps and timing as the play-through tests use to reach a running match.
        Do("click skipButton", "wait 1.5", "click playButton", "wait 9");
    }

    public static T Field<T>(object target, string name)
    {
        // Only non-public instance fields are searched; a wrong name gives a null FieldInfo, and
        // GetValue on it then throws.
        return (T) target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    // The match's own presenter, reached through the handler it gives its view.
    public static GamePresenter Match()
    {
        return (GamePresenter) Find("Game(Clone)").GetComponent<GameView>().onApplicationBackground.Target;
    }

    public static PlayerPresenter User()
    {
        return Field<PlayerPresenter>(Match(), "userPlayerPresenter");
    }

    public static PlayerPresenter Opponent()
    {
        return Field<PlayerPresenter>(Match(), "opponentPlayerPresenter");
    }
}
