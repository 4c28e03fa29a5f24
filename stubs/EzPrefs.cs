// Stand-in for EzPrefs, an encrypted preferences store: integers kept in memory for the run.
using System.Collections.Generic;

public static class EzPrefs
{
    internal static Dictionary<string, int> values = new Dictionary<string, int>();

    public static int GetInt(string key, int defaultValue, bool encrypt) => values.TryGetValue(key, out int value) ? value : defaultValue;

    /// <summary>In memory nothing is written out, so there is nothing to encrypt.</summary>
    public static void SetInt(string key, int value, bool encrypt) => values[key] = value;
}
