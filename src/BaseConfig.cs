using UnityEngine;
using System.Collections;

public class BaseConfig
{

    public string configName;//config file name

    protected Hashtable config;//cofig list

    public BaseConfig(string configName)
    {

        //config file name
        this.configName = configName;

        //load config file text
        // Reads Resources/Config/<configName>. If no TextAsset exists there, the cast gives null
        // and the next line throws.
        TextAsset textAsset = Resources.Load("Config/" + configName) as TextAsset;

        string context = textAsset.text;
        //change context
        config = (Hashtable)MiniJSON.jsonDecode(context);

    }

    //config path
    public static string configPath = "jar:file://" + Application.dataPath + "!/assets/" + "Config/";
}
