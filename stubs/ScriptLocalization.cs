// Stand-in for I2 Localization: the terms of config/Localization.csv (term,text), in one language.
using System.Collections.Generic;
using System.IO;

namespace I2.Loc;

public static class ScriptLocalization
{
    private static readonly Dictionary<string, string> _terms = new Dictionary<string, string>();

    static ScriptLocalization()
    {
        foreach (string line in File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "config", "Localization.csv")))
        {
            string[] cells = line.Split(',', 2);
            _terms[cells[0]] = cells[1];
        }
    }

    /// <summary>
    /// Ignores fixForRTL, which I2 uses to fix right-to-left text.
    /// </summary>
    public static string Get(string term, bool fixForRTL)
    {
        string text;
        _terms.TryGetValue(term, out text);
        return text;
    }

    public static string GetWithPara(string term, Dictionary<string, string> para, bool fixForRTL)
    {
        string text = Get(term, fixForRTL);
        foreach (KeyValuePair<string, string> pair in para)
        {
            text = text.Replace("{" + pair.Key + "}", pair.Value);
        }
        return text;
    }
}
