/*
 * Builds lookup tables of block settings from the entries in the base class's config table and
 * shares them through one lazily created instance. Each entry's numeric key is mapped by
 * Common.GetObjectType to a block type, and the block is stored first by type and then by name.
 * Blocks of the unlock type are also grouped by score limit in ascending order, and the highest
 * limit is recorded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class BlockConfig : BaseConfig {

    private static BlockConfig instance;

    /// <summary>
    /// Starts at 0, so it stays 0 when there are no unlock blocks or when every limit is negative.
    /// </summary>
    private int maxUnlockLevelScore;

    private Dictionary<int, Dictionary<string, BlockItemConfig>> allBlockList = new Dictionary<int, Dictionary<string, BlockItemConfig>>();
    /// <summary>
    /// Keys ascend by score limit, and each list holds the names of the unlock blocks with that
    /// limit. For example, names "b" then "a" at limit 100 end up as ["a","b"].
    /// </summary>
    private SortedList<int, List<string>> needUnlockBlockScoreList = new SortedList<int, List<string>>();
    private Dictionary<string, BlockItemConfig> specialBlockList = new Dictionary<string, BlockItemConfig>();

    private BlockConfig() : base("block")
    {
        InitConfig();
    }

    public int MaxUnlockLevelScore
    {
        get
        {
            return maxUnlockLevelScore;
        }
    }

    public SortedList<int, List<string>> NeedUnlockBlockScoreList
    {
        get
        {
            return needUnlockBlockScoreList;
        }
    }

    public Dictionary<string, BlockItemConfig> SpecialBlockList
    {
        get
        {
            return specialBlockList;
        }
    }

    public static BlockConfig GetInstance()
    {
        if (instance == null)
        {
            instance = new BlockConfig();
        }

        return instance;
    }

    private void InitConfig()
    {
        foreach (string key in this.config.Keys)
        {
            Hashtable item = (Hashtable)this.config[key];
            BlockItemConfig newBlockItem = new BlockItemConfig();

            newBlockItem.Name = item["name"].ToString();
            // int.Parse throws on a non-integer scoreLimit or key, so one bad entry stops the
            // whole build.
            newBlockItem.ScoreLimit = int.Parse(item["scoreLimit"].ToString());
            newBlockItem.Introduction = item["introduction"].ToString();

            int blockType = Common.GetObjectType(int.Parse(key));

            if (!allBlockList.ContainsKey(blockType))
            {
                allBlockList.Add(blockType, new Dictionary<string, BlockItemConfig>());
            }

            Dictionary<string, BlockItemConfig> blockList = allBlockList[blockType];
            // Dictionary.Add throws if the name is already used within the same block type.
            blockList.Add(newBlockItem.Name, newBlockItem);


            if (blockType == Common.OBJECT_TYPE_UNLOCK_BLOCK)
            {
                if (!needUnlockBlockScoreList.ContainsKey(newBlockItem.ScoreLimit))
                {
                    needUnlockBlockScoreList.Add(newBlockItem.ScoreLimit, new List<string>());
                }

                List<string> needUnlockBlockNameList = needUnlockBlockScoreList[newBlockItem.ScoreLimit];
                needUnlockBlockNameList.Add(newBlockItem.Name);

                if (newBlockItem.ScoreLimit > maxUnlockLevelScore)
                {
                    maxUnlockLevelScore = newBlockItem.ScoreLimit;
                }
            }
        }

        // Sorting after every entry is read puts each score's names in order, whatever the config
        // order.
        foreach (KeyValuePair<int, List<string>> kv in needUnlockBlockScoreList)
        {
            kv.Value.Sort();
        }

    }

    /// <summary>
    /// Throws KeyNotFoundException when the type or name is absent, and GetBlockList does the same
    /// for an unknown type.
    /// </summary>
    public BlockItemConfig GetBlockItem(int blockType, string name)
    {
        return allBlockList[blockType][name];
    }

    public Dictionary<string, BlockItemConfig> GetBlockList(int blockType)
    {
        return allBlockList[blockType];
    }


}
