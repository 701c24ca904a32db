// Replacement for ZPlayerPrefs, an encrypted-prefs library: the same calls, stored as they are
// through the engine stand-in's PlayerPrefs. A missing key gives "" or 0.
using UnityEngine;

public static class ZPlayerPrefs
{
    public static void Initialize(string newPassword, string newSalt) { }
    public static string GetString(string key) => PlayerPrefs.GetString(key);
    public static void SetString(string key, string value) => PlayerPrefs.SetString(key, value);
    public static int GetInt(string key) => PlayerPrefs.GetInt(key);
    public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);
}
