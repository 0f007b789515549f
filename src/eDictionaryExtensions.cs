using System.Collections.Generic;

/// <summary>
/// Lookups on the parsed language rows.
/// </summary>
public static class eDictionaryExtensions
{
    /// <summary>
    /// The value under the key, or null when the key is missing.
    /// </summary>
    public static object GetValue(this Dictionary<string, object> dictionary, string key)
    {
        object value;
        return dictionary.TryGetValue(key, out value) ? value : null;
    }
}
