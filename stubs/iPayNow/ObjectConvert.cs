// Stand-in for the iPayNow SDK's ObjectConvert (SDK not available here): "key=value&" strings, keys sorted.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

public class ObjectConvert
{
    // The model's non-empty public fields as "key=value&" pairs, sorted by key (the string to sign).
    public static string getModelSortString(object model)
    {
        return Join(model, false);
    }

    // As getModelSortString, with the values URL-encoded (the request body).
    public static string getModelSortValueEncodeString(object model)
    {
        return Join(model, true);
    }

    // Reads "key=value&..." with URL-encoded values into a dictionary whose keys come in sorted order.
    public static Dictionary<string, string> StringDecodeValueToSortedDictionary(string str)
    {
        SortedDictionary<string, string> sorted = new SortedDictionary<string, string>(StringComparer.Ordinal);
        foreach (string pair in (str ?? "").Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            if (eq > 0)
            {
                sorted[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
            }
        }
        return new Dictionary<string, string>(sorted);
    }

    private static string Join(object model, bool encode)
    {
        StringBuilder text = new StringBuilder();
        foreach (FieldInfo field in model.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).OrderBy(f => f.Name, StringComparer.Ordinal))
        {
            string value = field.GetValue(model) as string;
            if (!string.IsNullOrEmpty(value))
            {
                text.Append(field.Name).Append('=').Append(encode ? Uri.EscapeDataString(value) : value).Append('&');
            }
        }
        return text.ToString();
    }
}
