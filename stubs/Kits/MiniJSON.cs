// Stand-in for the MiniJSON reader: jsonDecode turns JSON text into Hashtable / ArrayList / string /
// double / bool / null, with the parsing done by System.Text.Json; bad JSON gives null.
using System.Collections;
using System.Text.Json;

public static class MiniJSON
{
    public static object jsonDecode(string json)
    {
        if (json == null)
        {
            return null;
        }
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return Convert(doc.RootElement);
            }
        }
        catch (JsonException)
        {
            return null;
        }
    }

    private static object Convert(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                Hashtable table = new Hashtable();
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    table[p.Name] = Convert(p.Value);
                }
                return table;
            case JsonValueKind.Array:
                ArrayList list = new ArrayList();
                foreach (JsonElement item in e.EnumerateArray())
                {
                    list.Add(Convert(item));
                }
                return list;
            case JsonValueKind.String:
                return e.GetString();
            case JsonValueKind.Number:
                return e.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
        }
    }
}
