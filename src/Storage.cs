using UnityEngine;

/// <summary>
/// The game's stored settings, kept in the device's PlayerPrefs.
/// </summary>
public static class Storage
{
    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }
}
