using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Splits a config list cell such as "101&amp;102" on the separator; an empty cell gives an empty list.
/// </summary>
public static class SheetGenCommonFunc
{
    public static List<int> GetListInt(string str, char separator)
    {
        return GetListString(str, separator).ConvertAll(s => int.Parse(s, CultureInfo.InvariantCulture));
    }

    public static List<float> GetListFloat(string str, char separator)
    {
        return GetListString(str, separator).ConvertAll(s => float.Parse(s, CultureInfo.InvariantCulture));
    }

    public static List<string> GetListString(string str, char separator)
    {
        return string.IsNullOrEmpty(str) ? new List<string>() : new List<string>(str.Split(separator));
    }
}
