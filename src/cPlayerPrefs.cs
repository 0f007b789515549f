using System.Globalization;
using UnityEngine;

/// <summary>
/// Typed access to PlayerPrefs for cMasterPrefs. Bools are stored as ints (0/1), doubles as
/// round-trip strings in the invariant culture, since PlayerPrefs holds no double.
/// </summary>
public class cPlayerPrefs
{
    public bool GetBool(string key, bool defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
    }

    public void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    /// <summary>
    /// A missing or unreadable value gives the default.
    /// </summary>
    public double GetDouble(string key, double defaultValue)
    {
        double value;
        string stored = PlayerPrefs.GetString(key, string.Empty);
        return double.TryParse(stored, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }

    public void SetDouble(string key, double value)
    {
        PlayerPrefs.SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
    }

    public float GetFloat(string key, float defaultValue)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public string GetString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
}
