using UnityEngine;
using System.Collections;

/// <summary>
/// Reports each entry of all block achievements that is reached: 100xxx by the accumulated score,
/// 101xxx by that block's chips, each against its scoreLimit.
/// </summary>
public class Achievement : MonoBehaviour
{
    public static Achievement instance;

    void Awake()
    {
        instance = this;
    }

    public void CommitAchievements()
    {
        GameManager gameManager = GameManager.GetInstance();
        Hashtable config = (Hashtable)MiniJSON.jsonDecode(AllBlockConfig.Config);
        foreach (DictionaryEntry entry in config)
        {
            string id = entry.Key.ToString();
            Hashtable item = (Hashtable)entry.Value;
            int scoreLimit = int.Parse(item["scoreLimit"].ToString());
            int reached = gameManager.AccScore;
            if (Common.GetObjectType(int.Parse(id)) == Common.OBJECT_TYPE_SPECIAL_BLOCK)
            {
                reached = gameManager.GetSpecialBlockChipNum(item["name"].ToString());
            }
            if (reached >= scoreLimit)
            {
                HEGameKit.ReportAchievement(id, 100);
            }
        }
    }
}
