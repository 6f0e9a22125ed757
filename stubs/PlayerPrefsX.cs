// Small working replacement for PlayerPrefsX (ArrayPrefs2), not the original; written from the game's calls.
// Values are kept over PlayerPrefs as plain strings under the caller's own key (Puzzles checks
// PlayerPrefs.HasKey on the same key): a long as its decimal digits, a Vector3 array as
// "x,y,z;x,y,z;..." in invariant culture.
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetLong(string key, long value)
    {
        PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>The stored long, or defaultValue when the key is missing or unreadable.</summary>
    public static long GetLong(string key, long defaultValue)
    {
        long value;
        if (PlayerPrefs.HasKey(key) && long.TryParse(PlayerPrefs.GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
        {
            return value;
        }
        return defaultValue;
    }

    public static void SetVector3Array(string key, Vector3[] values)
    {
        string[] parts = new string[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            parts[i] = Number(values[i].x) + "," + Number(values[i].y) + "," + Number(values[i].z);
        }
        PlayerPrefs.SetString(key, string.Join(";", parts));
    }

    /// <summary>The stored array, or an empty one when the key is missing.</summary>
    public static Vector3[] GetVector3Array(string key)
    {
        string text = PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : "";
        if (text.Length == 0)
        {
            return new Vector3[0];
        }
        string[] parts = text.Split(';');
        Vector3[] values = new Vector3[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            string[] xyz = parts[i].Split(',');
            values[i] = new Vector3(Parse(xyz[0]), Parse(xyz[1]), Parse(xyz[2]));
        }
        return values;
    }

    static string Number(float value)
    {
        return value.ToString("R", CultureInfo.InvariantCulture);
    }

    static float Parse(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
