// A replacement for the PlayerPrefsX helper: booleans kept as PlayerPrefs ints (1 true, 0 false).
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetBool(string name, bool value) { PlayerPrefs.SetInt(name, value ? 1 : 0); }

    public static bool GetBool(string name, bool defaultValue = false)
    {
        return PlayerPrefs.GetInt(name, defaultValue ? 1 : 0) == 1;
    }
}
