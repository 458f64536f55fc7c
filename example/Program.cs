// The example's start: builds the host's part and plays scene 0, then reads commands from standard
// input, one a line, standing for the phone's screen and touch:
//   tap PATH      a tap on the active object at PATH (e.g. tap Canvas/Main/Play)
//   wait SECONDS  lets simulated time run
//   show [PATH]   prints the visible objects under PATH with their texts and values
//   quit
// Saves are kept in the file given by --prefs PATH or GAME_PREFS (default: game.prefs here).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static void Main(string[] args)
    {
        int prefs = Array.IndexOf(args, "--prefs");
        Engine.PrefsPath = prefs >= 0 && prefs + 1 < args.Length ? args[prefs + 1] : Environment.GetEnvironmentVariable("GAME_PREFS") ?? "game.prefs";
        Engine.LogWriter = Console.WriteLine;
        Scenes.Register();
        Engine.Start(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2);
            switch (words[0])
            {
                case "tap": Engine.Tap(words.Length > 1 ? words[1] : ""); break;
                case "wait": Engine.Advance(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "show": Show(words.Length > 1 ? words[1] : null); break;
                case "quit": return;
                case "": break;
                default: Console.WriteLine("commands: tap PATH, wait SECONDS, show [PATH], quit"); break;
            }
        }
    }

    static void Show(string path)
    {
        var roots = path == null
            ? Engine.Roots().Where(o => o.activeInHierarchy).Select(o => o.transform)
            : new[] { Engine.FindPath(path)?.transform }.Where(t => t != null);
        foreach (Transform root in roots) Print(root, 0);
    }

    static void Print(Transform t, int depth)
    {
        if (!t.gameObject.activeSelf || t.localPosition.x == Scenes.Offstage) return;
        string line = new string(' ', depth * 2) + t.name;
        if (t.GetComponent<Text>() is Text text && text.text != "") line += " \"" + text.text + "\"";
        if (t.GetComponent<Slider>() is Slider slider) line += " slider=" + slider.value.ToString("0.##");
        if (t.GetComponent<Image>() is Image image && image.fillAmount < 1) line += " fill=" + image.fillAmount.ToString("0.##");
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), depth + 1);
    }
}
