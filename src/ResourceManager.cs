/*
 * Lazily built singleton that gathers block prefabs from the block factory and tracks which
 * unlockable blocks the player owns and which were newly reached by accumulated score.
 * Construction runs in a fixed order: it fetches the game manager, config and factory, indexes
 * prefabs by name and by circle index, writes a share image to persistent storage, then runs an
 * initial unlock pass. AddBlocks fills the owned list and the pending queue from score thresholds,
 * and AddOwnedUnlockBlock then moves queued pieces into the owned list one at a time, recording
 * progress on the game manager.
 */
using UnityEngine; 
using UnityEngine.SocialPlatforms;
using System.IO;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class ResourceManager
{
	private static ResourceManager instance;
	public string shareImagePath = string.Empty;
	
	List<GameObject> increasedUnlockBlocks = new List<GameObject>();

	List<String> increasedUnlockBlockNames = new List<String>();

	public List <String>increasedUnlockSpecialBlockNames = new List<String>();

	/// <summary>
	/// Keyed by prefab name, so two unlockable prefabs with the same name make LoadResources throw.
	/// </summary>
	Dictionary<String, GameObject> needUnlockBlocks = new Dictionary<String, GameObject>();

	/// <summary>
	/// Outer key is the circle index; the inner SortedList orders that circle's prefabs by
	/// specialOder, and a repeated order within one circle throws.
	/// </summary>
	Dictionary<int, SortedList<int, GameObject>> specialBlocks = new Dictionary<int, SortedList<int, GameObject>>();
	public GameObject unlockBlockItemPrefab;
	String blockTitle; 

	BlockConfig blockConfig;

	bool addBlockFlag;

	GameManager gameManager;

	BlockFactory blockFactory;
	
	List<GameObject> ownedUnlockBlockPrefabs = new List<GameObject>();

    /// <summary>
    /// InitModInstance must run first, because LoadResources reads blockFactory and AddBlocks reads
    /// gameManager and the config.
    /// </summary>
    private ResourceManager()
    {
		InitModInstance ();
		LoadResources ();
		InitVariable ();
    }

	public string BlockTitle{
		get{
			return blockTitle;
		}
	}

	public List<GameObject> IncreasedUnlockBlocks{
		get{
			return increasedUnlockBlocks;
		}
	}

	public List<String> IncreasedUnlockBlockNames{
		get{
			return increasedUnlockBlockNames;
		}
	}

	public Dictionary<String, GameObject> NeedUnlockBlocks{
		get{
			return needUnlockBlocks;
		}
	}

	public Dictionary<int, SortedList<int, GameObject>> SpecialBlocks{
		get{
			return specialBlocks;
		}
	}

	public BlockConfig BlockConfigList{
		get{
			return blockConfig;
		}
	}

	public List<GameObject> OwnedUnlockBlockPrefabs{
		get{
			return ownedUnlockBlockPrefabs;
		}
	}

    //获取单例
    public static ResourceManager GetInstance()
    {
        if (instance == null)
        {
            instance = new ResourceManager();
        }
        return instance;
		}


	public void InitModInstance(){
		gameManager = GameManager.GetInstance ();
		blockConfig = BlockConfig.GetInstance();
		blockFactory = BlockFactory.instance;
		addBlockFlag = false;
		increasedUnlockSpecialBlockNames.Clear ();
	}

	void LoadResources(){

		foreach (GameObject needUnlockBlockPrefab in blockFactory.needUnlockBlockPrefabs) {
			needUnlockBlocks.Add (needUnlockBlockPrefab.name, needUnlockBlockPrefab);
		}

		foreach (GameObject specialBlockPrefab in blockFactory.specialBlockPrefabs) {
			Block blockScript = specialBlockPrefab.GetComponent<Block> ();
			if(!specialBlocks.ContainsKey(blockScript.specialCircleIndex)){
				specialBlocks.Add (blockScript.specialCircleIndex, new SortedList<int, GameObject>());
			}
			specialBlocks[blockScript.specialCircleIndex].Add(blockScript.specialOder, specialBlockPrefab);
		}
		
		unlockBlockItemPrefab = (GameObject)Resources.Load ("BlockItem");

		//保存图片

		Texture2D imageToShare = Resources.Load ("Icon/default_image_to_share", typeof(Texture2D)) as Texture2D;
		byte[] imageBytes = imageToShare.EncodeToPNG ();
		// The PNG is rewritten each time the singleton is built, and its path is kept for sharing.
		shareImagePath = Path.Combine (Application.persistentDataPath,"default_image_to_share.png");
		File.WriteAllBytes (shareImagePath, imageBytes);
	}

	void InitVariable(){
		AddBlocks (true);
		 
	}

	public void AddBlocks(bool initBlock){
		// The flag is set before the score check, so even a call that returns early blocks later
		// calls until InitModInstance clears it.
		if (addBlockFlag) {
			return;
		}
		addBlockFlag = true;

		if (!initBlock && gameManager.BeforeAccScore == gameManager.AccScore)
			return;

		SortedList<int, List<String>> needUnlockBlockScoreSortedList = BlockConfigList.NeedUnlockBlockScoreList;
		Dictionary<String, BlockItemConfig> blockList = BlockConfigList.GetBlockList (Common.OBJECT_TYPE_UNLOCK_BLOCK);

		foreach (KeyValuePair<int, List<String>> needUnlockBlockScore in needUnlockBlockScoreSortedList) {
			
			// Thresholds come in ascending order from the SortedList, so the loop stops at the
			// first one the current score has not reached.
			if (needUnlockBlockScore.Key > gameManager.AccScore)
				break;
			
			if (needUnlockBlockScore.Key <= gameManager.BeforeAccScore && !initBlock) {
				continue;
			}
			
			// Sorts the config's own list in place, so names under one threshold are handled
			// alphabetically.
			needUnlockBlockScore.Value.Sort ();
			foreach (string blockName in needUnlockBlockScore.Value) {
				
				// Example: last unlock score 100, current score 250, thresholds 50 and 200: on the
				// initial pass the blocks at 50 become owned and those at 200 are queued.
				if (initBlock && needUnlockBlockScore.Key <= gameManager.LastGameUnlockAccScore) {
					ownedUnlockBlockPrefabs.Add (needUnlockBlocks [blockName]);
				}
				if (needUnlockBlockScore.Key > gameManager.LastGameUnlockAccScore) {
					increasedUnlockBlocks.Add (needUnlockBlocks [blockName]);
					increasedUnlockBlockNames.Add (blockName);

					// The title ends up as the introduction of the last block queued.
					blockTitle = blockList[blockName].Introduction;
				}
			}
		}
	}

	public void AddOwnedUnlockBlock(){
		Dictionary<String, BlockItemConfig> blockList = BlockConfigList.GetBlockList (Common.OBJECT_TYPE_UNLOCK_BLOCK);
		// Requires at least one queued piece. The piece's own name finds its config, since
		// ClearIncreasedBlockNames may have emptied the names while pieces stay queued.
		BlockItemConfig itemInfo = blockList[increasedUnlockBlocks[0].name];
		ownedUnlockBlockPrefabs.Add(increasedUnlockBlocks[0]);
		increasedUnlockBlockNames.Remove (increasedUnlockBlocks[0].name);
		increasedUnlockBlocks.RemoveAt (0);
		gameManager.SetNewUnlockBlock (gameManager.NewUnlockBlockNum + 1);
		// Recording this block's score limit stops later passes from queuing it again.
		gameManager.SetLastGameUnlockAccScore (itemInfo.ScoreLimit);
	}

	public void ClearIncreasedBlockNames(){
		increasedUnlockBlockNames.Clear ();
	}


	/// <summary>
	/// Throws KeyNotFoundException when no special prefab uses that circle index.
	/// </summary>
	public SortedList<int, GameObject> GetSpecialBlockByIndex(int circleIndex){
		return this.specialBlocks[circleIndex];
	}


}
