using System.Collections.Generic;
using System.Text.RegularExpressions;

public static class StringUtils
{
    private static readonly Regex PLACEHOLDER = new Regex(@"\$<([^>]+)>");

    /// <summary>
    /// Replaces $&lt;1&gt;, $&lt;2&gt;, ... with the arguments (1-based); a placeholder without an
    /// argument stays as it is.
    /// </summary>
    public static string fmt(string template, params object[] args)
    {
        if (template == null)
        {
            return null;
        }
        return PLACEHOLDER.Replace(template, match =>
        {
            int index;
            if (int.TryParse(match.Groups[1].Value, out index) && index >= 1 && index <= args.Length)
            {
                return System.Convert.ToString(args[index - 1]);
            }
            return match.Value;
        });
    }

    /// <summary>
    /// Replaces named placeholders such as $&lt;language&gt; with the values of those keys; an
    /// unknown name stays as it is.
    /// </summary>
    public static string fmt(string template, IDictionary<string, string> values)
    {
        if (template == null)
        {
            return null;
        }
        return PLACEHOLDER.Replace(template, match =>
        {
            string value;
            return values.TryGetValue(match.Groups[1].Value, out value) ? value : match.Value;
        });
    }
}
