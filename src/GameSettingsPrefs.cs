/*
 * Typed access to the saved settings (int, float, bool) through PlayerPrefs. A key that was never
 * saved reads as what a new player starts with: skin 1 selected and owned (level 0), skins 2 to 24
 * locked (-1), skin 1's stats, the turn-time cap and the level cap; any other key reads 0/false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GameSettingsPrefs
{
    private static readonly Dictionary<string, object> defaults = new Dictionary<string, object>
    {
        { "SelectSkinID", 1 },
        { "Skin_1", 0 },
        { "blood", 100f },
        { "harm", 10f },
        { "FireCD", 1f },
        { "TurnTime", 1.5f },
        { "MaxTurnTime", 3f },
        { "MaxLevel", 100 },
    };

    private static object DefaultOf(string key)
    {
        object value;
        if (defaults.TryGetValue(key, out value)) return value;
        if (key.StartsWith("Skin_")) return -1;
        return 0;
    }

    public static T Get<T>(string key)
    {
        object def = DefaultOf(key);
        if (typeof(T) == typeof(float)) return (T)(object)PlayerPrefs.GetFloat(key, Convert.ToSingle(def));
        if (typeof(T) == typeof(bool)) return (T)(object)(PlayerPrefs.GetInt(key, Convert.ToInt32(def)) != 0);
        return (T)(object)PlayerPrefs.GetInt(key, Convert.ToInt32(def));
    }

    public static void Set<T>(string key, T value)
    {
        if (value is float) PlayerPrefs.SetFloat(key, (float)(object)value);
        else PlayerPrefs.SetInt(key, Convert.ToInt32(value));
    }
}
