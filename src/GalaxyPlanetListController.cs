/*
 * Builds and maintains a grid of unlockable blocks shown as UI items. On Start it sizes the
 * GridLayoutGroup cells and height. It then instantiates one item per block in ascending score
 * order. Each item holds a scaled, collider-disabled copy of the block prefab whose sprites are
 * turned into UI Images. Owned blocks show their title and model, while others show a lock and
 * accumulated-score progress. RefreshPlanetList caches the newly unlocked names, updates progress
 * texts and animates the first new item. Each later MoveNextUnlockObj call drops that name, calls
 * AddOwnedUnlockBlock and animates the next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class GalaxyPlanetListController : MonoBehaviour
{

    public GameObject standardItem;
    public PlanetButtonController planetButtonController;

    private GameManager gameManager;
    private ResourceManager resourceManager;
    private Localizatron localizatron;
    /// <summary>
    /// Multiplier for each block prefab's local scale inside its item; at 80, a scale of 0.5
    /// becomes 40.
    /// </summary>
    public int blockScaleTimes = 80;
    // Use this for initialization
    void Start()
    {
        gameManager = GameManager.GetInstance();
        resourceManager = ResourceManager.GetInstance();
        localizatron = HESingleton<Localizatron>.Instance;

        InitGameObjSize();
        CreateBlockList();
    }
    public static float itemPopTime = 0;
    private void InitGameObjSize()
    {
        // Converts orthographic size to pixels at 100 per world unit: a size of 6.4 gives 1280
        // high, and an aspect of 0.5625 then gives 720 wide.
        float screenHeight = Camera.main.orthographicSize * 2.0f * 100;
        float screenWidth = Camera.main.aspect * screenHeight;


        GridLayoutGroup gridLayout = gameObject.GetComponent<GridLayoutGroup>();

        int column = gridLayout.constraintCount;

        // Rows are rounded up, so 10 blocks in 4 columns need 3 rows.
        int row = Mathf.CeilToInt(resourceManager.NeedUnlockBlocks.Count * 1f / column);

        //Every item that is spaced evenly
        float uiItemWidth = screenWidth / column;
        // Column width is capped at 190; at 720 wide with 4 columns, each cell is 180.
        uiItemWidth = uiItemWidth > 190f ? 190f : uiItemWidth;
        gridLayout.cellSize = new Vector2(uiItemWidth, gridLayout.cellSize.y);



        //The calculation of the total height of grid
        float gridTotalHeight = gridLayout.cellSize.y * row + gridLayout.spacing.y * (row - 1);

        RectTransform gridRectTrans = gameObject.GetComponent<RectTransform>();

        float currGridHeight = gridRectTrans.rect.height;

        float rootPanelHeight = gridRectTrans.parent.GetComponent<RectTransform>().rect.height;

        // The grid is never made shorter than its parent panel.
        if (gridTotalHeight < rootPanelHeight)
        {
            gridTotalHeight = rootPanelHeight;
        }
        // The grid only grows, never shrinks, and is lowered by half the added height: growing
        // from 800 to 1000 moves it down 100.
        if (currGridHeight < gridTotalHeight)
        {
            gridRectTrans.sizeDelta = new Vector2(gridRectTrans.rect.width, gridTotalHeight);
            gridRectTrans.anchoredPosition = new Vector2(gridRectTrans.anchoredPosition.x, gridRectTrans.anchoredPosition.y - (gridTotalHeight - currGridHeight) / 2);

        }


    }

    private void CreateBlockList()
    {

        // SortedList enumerates keys in ascending order, so items appear by unlock score, lowest
        // first.
        SortedList<int, List<string>> highScoreNeedUnlockBlockNameList = resourceManager.BlockConfigList.NeedUnlockBlockScoreList;
        Dictionary<string, BlockItemConfig> blockConfigList = resourceManager.BlockConfigList.GetBlockList(Common.OBJECT_TYPE_UNLOCK_BLOCK);

        List<GameObject> ownedUnlockBlockPrefabs = ResourceManager.GetInstance().OwnedUnlockBlockPrefabs;
        List<string> ownedBlockNameList = new List<string>();
        foreach (GameObject obj in ownedUnlockBlockPrefabs)
        {
            ownedBlockNameList.Add(obj.name);
        }
        foreach (KeyValuePair<int, List<string>> kv in highScoreNeedUnlockBlockNameList)
        {

            List<string> blockList = kv.Value;
            // Sorts the config's own list in place, so blocks with equal scores appear by name.
            blockList.Sort();

            foreach (string blockName in blockList)
            {



                GameObject itemObj = Instantiate<GameObject>(standardItem);
                itemObj.SetActive(true);


                GameObject titleText = itemObj.transform.FindChild("TitleText").gameObject;
                GameObject title = titleText.transform.FindChild("Title").gameObject;
                GameObject number = titleText.transform.FindChild("Number").gameObject;

                GameObject newText = itemObj.transform.FindChild("TextNew").gameObject;
                newText.SetActive(false);

                title.GetComponent<Text>().text = "(" + localizatron.Translate(blockName) + ")";
                // Progress reads accumulated score over the block's ScoreLimit, such as (120/300);
                // a name missing from blockConfigList throws KeyNotFoundException.
                number.GetComponent<Text>().text = "(" + gameManager.AccScore + "/" + blockConfigList[blockName].ScoreLimit + ")";
                // Items start in the locked state, showing progress and hiding the title.
                title.SetActive(false);
                number.SetActive(true);

                //Logo
                GameObject Obj = itemObj.transform.FindChild("Obj").gameObject;

                GameObject realObj = Obj.transform.FindChild("RealObj").gameObject;

                GameObject Lock = Obj.transform.FindChild("Lock").gameObject;

                GameObject blockstarObj = Instantiate<GameObject>(resourceManager.NeedUnlockBlocks[blockName]);
                blockstarObj.name = blockName;

                // When a BoxCollider2D exists only it is disabled; otherwise the CircleCollider2D
                // is.
                if (blockstarObj.GetComponent<BoxCollider2D>() != null)
                {
                    blockstarObj.GetComponent<BoxCollider2D>().enabled = false;
                }
                else
                {
                    blockstarObj.GetComponent<CircleCollider2D>().enabled = false;
                }
                blockstarObj.GetComponent<Block>().enabled = false;

                Vector3 newScale = blockstarObj.transform.localScale;

                // Only x and y are enlarged; z keeps the prefab's value.
                blockstarObj.transform.localScale = new Vector3(newScale.x*blockScaleTimes, newScale.y * blockScaleTimes, newScale.z);
                // Assigning parent keeps the world transform, so the local position is zeroed once
                // the item is in the grid.
                blockstarObj.transform.parent = realObj.transform;
                ChangeGameObjToUI(blockstarObj.transform);

                realObj.SetActive(false);
                // Owned blocks swap to the unlocked state: lock and progress hidden, name and
                // model shown.
                if (ownedBlockNameList.Contains(blockName))
                {
                    Lock.SetActive(false);
                    number.SetActive(false);
                    title.SetActive(true);
                    realObj.SetActive(true);
                }

                // Items are named by block so UpdateBlockList, RefreshPlanetList and
                // MoveNextUnlockObj can find them.
                itemObj.name = blockName;
                itemObj.transform.SetParent(gameObject.transform);
                blockstarObj.transform.localPosition = new Vector3(0, 0, 0);
            }

        }
    }


    private void UpdateBlockList()
    {

        foreach (Transform childTrans in transform)
        {
            string childName = childTrans.gameObject.name;
            // Children named Item are left untouched.
            if (childName.Equals("Item"))
                continue;
            Vector3 newScale = childTrans.localScale;
            // Any child scaled above 1 on x is reset to 1 on all axes.
            if (newScale.x > 1)
            {
                childTrans.localScale = new Vector3(1, 1, 1);
            }
            BlockItemConfig config = BlockConfig.GetInstance().GetBlockItem(Common.OBJECT_TYPE_UNLOCK_BLOCK, childTrans.gameObject.name);
            GameObject titleText =childTrans.FindChild("TitleText").gameObject;
            GameObject number = titleText.transform.FindChild("Number").gameObject;
            // Owned items have Number hidden, so only locked items get fresh progress text.
            if (!number.activeSelf)
            {
                continue;
            }
                number.GetComponent<UnityEngine.UI.Text>().text = "(" + gameManager.AccScore +"/"+ config.ScoreLimit + ")";
            




        }


    }

    /// <summary>
    /// Replaced by the sprite object UI object, change the hierarchy of two, solves the UI in the display and the sprite drawing beyond the same camera depth,
    /// If there are too many child objects in itself, then all modifications are eliminated in the UI and the original layout remains the same (if not changed, mainly to eliminate the impact on the overall layout)
    /// </summary>
    /// <param name="rootTrans"></param>
    private void ChangeGameObjToUI(Transform rootTrans)
    {
        // Converts two levels only: the root's children and their children; deeper descendants
        // keep their SpriteRenderers.
        int childCount = rootTrans.childCount;


        List<ItemAssistObj> rootChildList = new List<ItemAssistObj>();

        for (int i = 0; i < childCount; i++)
        {

            GameObject childObj = rootTrans.GetChild(i).gameObject;

            ChangeSpriteToImage(childObj, rootChildList);

            if (childObj.transform.childCount > 0)
            {
                int subChildCount = childObj.transform.childCount;

                List<ItemAssistObj> childChildList = new List<ItemAssistObj>();

                for (int j = 0; j < subChildCount; j++)
                {

                    GameObject subChildObj = childObj.transform.GetChild(j).gameObject;

                    ChangeSpriteToImage(subChildObj, childChildList);
                }
                // Each child's own children are reordered with their own list before the root
                // level is reordered.
                ChangeChildOrder(childObj.transform, childChildList);
            }
        }

        ChangeChildOrder(rootTrans, rootChildList);

    }

    /// <summary>
    /// Reattaches children in ascending order; since later UI siblings draw over earlier ones, a
    /// higher sortingOrder ends on top. List.Sort is not stable, so equal orders may swap places.
    /// </summary>
    private void ChangeChildOrder(Transform rootTrans, List<ItemAssistObj> childList)
    {
        childList.Sort();
        // Every child was added to childList, so each one detached here is reattached below.
        rootTrans.DetachChildren();

        foreach (ItemAssistObj itemAssistObj in childList)
        {
            itemAssistObj.gameObj.transform.SetParent(rootTrans);
            // Order 10 marks objects without a SpriteRenderer, which may lack a RectTransform; a
            // sprite whose sortingOrder is 10 also takes this branch.
            if (itemAssistObj.order == 10)
            {
                // SetParent keeps the world position, so the saved local offset is reapplied after
                // reattaching.
                itemAssistObj.gameObj.transform.localPosition = itemAssistObj.localPosition;   //Recovery position
            }
            else
            {
                itemAssistObj.gameObj.GetComponent<RectTransform>().localPosition = itemAssistObj.localPosition;   //Recovery position
            }

        }

    }

    /// <summary>
    /// Every child is recorded, with or without a sprite, so ChangeChildOrder can reattach all of
    /// them.
    /// </summary>
    private void ChangeSpriteToImage(GameObject childObj, List<ItemAssistObj> childList)
    {
        Transform childTrans = childObj.transform;
        Vector3 localPos = childTrans.localPosition;
        SpriteRenderer childSpriteRenderer = childObj.GetComponent<SpriteRenderer>();


        ItemAssistObj itemAssistObj = new ItemAssistObj();
        childList.Add(itemAssistObj);

        itemAssistObj.gameObj = childObj;
        itemAssistObj.localPosition = localPos;

        if (childSpriteRenderer == null)
        {

            itemAssistObj.order = 10;
            itemAssistObj.orderName = itemAssistObj.order + "_" + childObj.name;
        }
        else
        {

            itemAssistObj.order = childSpriteRenderer.sortingOrder;
            itemAssistObj.orderName = childSpriteRenderer.sortingOrder + "_" + childObj.name;
            // Adding an Image gives the object a RectTransform and draws the same sprite through
            // the UI.
            Image image = childObj.AddComponent<Image>();
            image.sprite = childSpriteRenderer.sprite;

            childObj.AddComponent<ColorFollow>();

            // The renderer is disabled rather than removed, so only the Image draws.
            childSpriteRenderer.enabled = false;
        }



    }

    /// <summary>
    /// 新解锁的方块缓存
    /// </summary>
    List<string> increasedUnlockBlockNames = new List<string>();

    /// <summary>
    /// The cache is a separate list, so removing shown names from it does not alter the list
    /// returned by ResourceManager.
    /// </summary>
    private void GetIncreasedUnlockBlockName()
    {

        List<string> increasedNames = ResourceManager.GetInstance().IncreasedUnlockBlockNames;
        increasedUnlockBlockNames.Clear();
        if (increasedNames.Count > 0) {
            // SetNewUnlockBlock(0) is called only when at least one new name exists.
            GameManager.GetInstance().SetNewUnlockBlock(0);
        }
        increasedUnlockBlockNames.AddRange(increasedNames);

    }

    /// <summary>
    /// Must run before MoveNextUnlockObj, since it fills the cache that call consumes.
    /// </summary>
    public void RefreshPlanetList()
    {
        GetIncreasedUnlockBlockName();//Get a newly unlocked block of object lists
        UpdateBlockList();


        // With no new unlocks, only the progress texts change.
        if (increasedUnlockBlockNames.Count == 0)
            return;

        string blockName = increasedUnlockBlockNames[0];// Take the first one

        // The item is matched by name; a name with no item animates nothing.
        foreach (Transform childTrans in transform)
        {

            if (childTrans.gameObject.name.Equals(blockName))
            {

                UnlockDeal(childTrans);

                break;

            }
        }

    }

    /// <summary>
    /// OpenShare runs on every call, even with an empty cache. Trace with a cache of [A, B]:
    /// RefreshPlanetList animates A, the first call removes A and animates B, and the second
    /// removes B and returns.
    /// </summary>
    public void MoveNextUnlockObj()
    {

        planetButtonController.OpenShare();

        if (increasedUnlockBlockNames.Count == 0)
            return;//In theory this should not happen




        increasedUnlockBlockNames.RemoveAt(0);//Remove the first object that has been unlocked
        // AddOwnedUnlockBlock is called once per name removed from the cache.
        ResourceManager.GetInstance().AddOwnedUnlockBlock();

        if (increasedUnlockBlockNames.Count == 0)
            return; // All unlocks shown, stop here

        string blockName = increasedUnlockBlockNames[0];// Take the first one

        foreach (Transform childTrans in transform)
        {

            if (childTrans.gameObject.name.Equals(blockName))
            {

                UnlockDeal(childTrans);

                break;

            }
        }


    }

    /// <summary>
    /// Unlock执行
    /// </summary>
    /// <param name="trans"></param>
    private void UnlockDeal(Transform trans)
    {
        // The item's Animator must have a state with this exact name.
        trans.gameObject.GetComponent<Animator>().Play("PlanetGalaxyItemUnlockIn");

        trans.FindChild("TextNew").gameObject.SetActive(true);
    }



    /// <summary>
    /// Sorting helper that records one child, its original local position and its draw order.
    /// </summary>
    private class ItemAssistObj : System.IComparable<ItemAssistObj>
    {

        public int order;
        public string orderName;
        public Vector3 localPosition;
        public GameObject gameObj;

        /// <summary>
        /// Compares order only; orderName plays no part in sorting.
        /// </summary>
        public int CompareTo(ItemAssistObj item)
        {

            return order.CompareTo(item.order);

        }


    }


}
