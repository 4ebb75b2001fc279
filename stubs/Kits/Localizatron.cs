// Stand-in for the localisation kit (Localizatron, LocalizatronText): texts come from the TextAsset
// Resources/Localization/<language>, a flat JSON object key -> text, read with System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;

public class Localizatron
{
    private string language = "en-US";
    private Dictionary<string, string> texts;

    public void SetLanguage(string language)
    {
        this.language = language;
        Load();
    }

    public string GetCurrentLanguage()
    {
        return language;
    }

    public string Translate(string key)
    {
        return Translate(key, null, null);
    }

    // A key without an entry comes back as it is; "{param}" in the text is replaced by value.
    public string Translate(string key, string param, string value)
    {
        if (texts == null)
        {
            Load();
        }
        string text;
        if (key == null || !texts.TryGetValue(key, out text))
        {
            text = key;
        }
        if (param != null && text != null)
        {
            text = text.Replace("{" + param + "}", value ?? string.Empty);
        }
        return text;
    }

    private void Load()
    {
        texts = new Dictionary<string, string>();
        TextAsset asset = Resources.Load("Localization/" + language) as TextAsset;
        if (asset == null)
        {
            return;
        }
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(asset.text))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                {
                    return;
                }
                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                {
                    if (p.Value.ValueKind == JsonValueKind.String)
                    {
                        texts[p.Name] = p.Value.GetString();
                    }
                }
            }
        }
        catch (JsonException)
        {
        }
    }
}

public class LocalizatronText : MonoBehaviour
{
    private string key;
    private string param;
    private string value;
    private Text text;

    public void Init(string key, Text text)
    {
        this.text = text;
        SetLocalizatronKey(key, null, null);
    }

    public void SetLocalizatronKey(string key, string param, string value)
    {
        this.key = key;
        this.param = param;
        this.value = value;
        if (text == null)
        {
            text = GetComponent<Text>();
        }
        if (text != null)
        {
            text.text = HESingleton<Localizatron>.Instance.Translate(this.key, this.param, this.value);
        }
    }
}
