// Stand-in for the JSON library's JSONObject, with the members that MoreApps and FileDownloader
// use. The parsing is handed on to System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
    /// <summary>The children of an array or an object, in order.</summary>
    public List<JSONObject> list = new List<JSONObject>();

    /// <summary>The text of a string; the raw text of any other value.</summary>
    public string stringValue;

    readonly List<string> keys = new List<string>();

    public JSONObject(string json) : this(JsonDocument.Parse(json).RootElement)
    {
    }

    JSONObject(JsonElement element)
    {
        if (element.ValueKind == JsonValueKind.Object)
        {
            foreach (JsonProperty lProperty in element.EnumerateObject())
            {
                keys.Add(lProperty.Name);
                list.Add(new JSONObject(lProperty.Value));
            }
        }
        else if (element.ValueKind == JsonValueKind.Array)
        {
            foreach (JsonElement lItem in element.EnumerateArray())
            {
                list.Add(new JSONObject(lItem));
            }
        }
        stringValue = element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();
    }

    /// <summary>The value under a key of an object; null for a missing key.</summary>
    public JSONObject this[string key]
    {
        get
        {
            int lIndex = keys.IndexOf(key);
            return lIndex < 0 ? null : list[lIndex];
        }
    }
}
