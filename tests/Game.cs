// Test helpers: a player's launches, taps and waits on the example's scenes, and what the screen
// and the saves show.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

static class Game
{
    /// <summary>A first launch with fresh saves: boot, then the menu with the Sign page over it.</summary>
    public static void Launch()
    {
        Scenes.Register();
        Engine.PrefsPath = Path.Combine(Path.GetTempPath(), "tank-" + Guid.NewGuid().ToString("N") + ".prefs");
        Restart();
    }

    public static void Restart()
    {
        Engine.Start(0);
        Engine.Advance(1);
    }

    /// <summary>A first launch, with the Sign page closed.</summary>
    public static void ToMain()
    {
        Launch();
        Tap("Canvas/Sign/Close");
        Wait(0.5f);
    }

    /// <summary>Level 1 from a first launch, with the tank in place and enemies coming.</summary>
    public static void PlayLevel()
    {
        ToMain();
        Tap("Canvas/Main/Play");
        Wait(3);
    }

    public static void Tap(string path) => Assert.True(Engine.Tap(path), "no active object at " + path);
    public static void Wait(float seconds) => Engine.Advance(seconds);

    /// <summary>Waits in small steps until the condition holds, at most the given time.</summary>
    public static bool WaitFor(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds && !condition(); t += 0.05f) Engine.Advance(0.05f);
        return condition();
    }

    public static GameObject Find(string path) => Engine.FindPath(path);
    public static bool Shown(string path) => Find(path) is GameObject go && go.transform.localPosition.x != Scenes.Offstage;
    public static string Text(string path) => Find(path).GetComponent<Text>().text;
    public static float Slider(string path) => Find(path).GetComponent<Slider>().value;
    public static int Pref(string key) => GameSettingsPrefs.Get<int>(key);
    public static void Save(string key, int value) => GameSettingsPrefs.Set(key, value);
    public static T Live<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    public static bool Played(string clip) => AudioController.played.Any(s => s.clip.name == clip);
    public static void NoExceptions() => Assert.Empty(Engine.Exceptions);
}
