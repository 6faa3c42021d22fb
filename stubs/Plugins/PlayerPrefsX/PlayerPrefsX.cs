// Stand-in for PlayerPrefsX (the ArrayPrefs2 script, not available from a registry here): bool, long, int[] and string[] kept
// through the game's PlayerPrefs (src/PlayerPrefs.cs), so the save slots hold them. Built with src/, as the script is one of the game's.
using System.Globalization;
using System.Text;

public static class PlayerPrefsX
{
    // bool as int 1/0; long as its decimal text; int[] as comma-joined decimals;
    // string[] as "count|" then "length:text" per item, so any string survives.
    public static void SetBool(string name, bool value) { PlayerPrefs.SetInt(name, value ? 1 : 0); }
    public static bool GetBool(string name, bool defaultValue)
    {
        return PlayerPrefs.HasKey(name) ? PlayerPrefs.GetInt(name) == 1 : defaultValue;
    }

    public static void SetLong(string key, long value) { PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture)); }
    public static long GetLong(string key)
    {
        long v;
        return long.TryParse(PlayerPrefs.GetString(key, ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
    }

    public static void SetIntArray(string key, int[] intArray)
    {
        var parts = new string[intArray.Length];
        for (int i = 0; i < intArray.Length; i++) parts[i] = intArray[i].ToString(CultureInfo.InvariantCulture);
        PlayerPrefs.SetString(key, string.Join(",", parts));
    }
    public static int[] GetIntArray(string key)
    {
        string s = PlayerPrefs.GetString(key, "");
        if (s.Length == 0) return new int[0];
        string[] parts = s.Split(',');
        var result = new int[parts.Length];
        for (int i = 0; i < parts.Length; i++) result[i] = int.Parse(parts[i], CultureInfo.InvariantCulture);
        return result;
    }

    public static void SetStringArray(string key, string[] stringArray)
    {
        var sb = new StringBuilder().Append(stringArray.Length.ToString(CultureInfo.InvariantCulture)).Append('|');
        foreach (string item in stringArray)
        {
            string t = item ?? "";
            sb.Append(t.Length.ToString(CultureInfo.InvariantCulture)).Append(':').Append(t);
        }
        PlayerPrefs.SetString(key, sb.ToString());
    }
    public static string[] GetStringArray(string key)
    {
        string s = PlayerPrefs.GetString(key, "");
        int bar = s.IndexOf('|'), count;
        if (bar < 0 || !int.TryParse(s.Substring(0, bar), NumberStyles.None, CultureInfo.InvariantCulture, out count)) return new string[0];
        var result = new string[count];
        int pos = bar + 1;
        for (int i = 0; i < count; i++)
        {
            int colon = s.IndexOf(':', pos);
            int len = int.Parse(s.Substring(pos, colon - pos), NumberStyles.None, CultureInfo.InvariantCulture);
            result[i] = s.Substring(colon + 1, len);
            pos = colon + 1 + len;
        }
        return result;
    }
}
