/*
 * Builds the scrolling grid of unlockable blocks and refreshes it as more are unlocked. Start
 * sizes the grid's RectTransform to fit every row, then adds one item per block name from
 * ResourceManager's score-sorted list. An item whose threshold the accumulated score has reached
 * shows a scaled, inert copy of the block prefab in place of its placeholder image; the others
 * show a translated hint with the required score. UpdateBlockList later converts the items
 * ResourceManager reports as newly unlocked, finding them by name, and then clears that report.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class BlockListController : MonoBehaviour {
    GameManager gameManager;
    ResourceManager resourceManager;
    Localizatron localizatron;

    /// <summary>
    /// Multiplier applied to a cloned block's x and y scale, with z left as is.
    /// </summary>
    public int blockScaleTimes = 80;


    // Use this for initialization
    void Start () {
        gameManager = GameManager.GetInstance();
        resourceManager = ResourceManager.GetInstance();
        localizatron = HESingleton<Localizatron>.Instance;

        InitGameObjSize();
        CreateBlockList();
    }

    private void InitGameObjSize()
    {
        GridLayoutGroup group = gameObject.GetComponent<GridLayoutGroup>();
        int constraintcount = group.constraintCount;
        // Example: 10 blocks in 4 columns give ceil(2.5) = 3 rows; with 100-unit cells and 10-unit
        // spacing the content is 3*100 + 2*10 = 320.
        float rowCount = Mathf.Ceil((float)resourceManager.NeedUnlockBlocks.Count / constraintcount);
        float spacingY = group.spacing.y;
        float cellSizeY = group.cellSize.y;
        float contentHeight = cellSizeY * rowCount + spacingY * (rowCount - 1);
        
        RectTransform rect = gameObject.GetComponent<RectTransform>();
        float parentHeight = rect.rect.height;
        float listBackHeight = rect.parent.GetComponent<RectTransform>().rect.height;
        // The content is never shorter than the parent panel, so a short list still fills it.
        if (contentHeight < listBackHeight)
        {
            contentHeight = listBackHeight;
        }

        // Growing the rect about its centre would push its top up; shifting it down by half the
        // growth keeps the top in place, e.g. 400 grown to 500 moves down 50.
        if (parentHeight < contentHeight)
        {
            rect.sizeDelta = new Vector2(rect.rect.width, contentHeight);
            rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, rect.anchoredPosition.y - (contentHeight - parentHeight) / 2);
        }
    }

    private void CreateBlockList()
    {
        GameObject itemPrefab = resourceManager.unlockBlockItemPrefab;
        SortedList<int, List<string>> itemList = resourceManager.BlockConfigList.NeedUnlockBlockScoreList;
        Dictionary<string, BlockItemConfig> blockList = resourceManager.BlockConfigList.GetBlockList(Common.OBJECT_TYPE_UNLOCK_BLOCK);
        foreach (KeyValuePair<int, List<string>> kv in itemList)
        {
            // Names that share a threshold are shown alphabetically; Sort reorders the config's
            // own list in place.
            kv.Value.Sort();
            foreach (string name in kv.Value)
            {
                GameObject blockItem = GameObject.Instantiate(itemPrefab);
                if (gameManager.AccScore >= kv.Key)
                {
                    GameObject hexObj = blockItem.transform.FindChild("Image").gameObject;
                    //clone
                    GameObject clone = GameObject.Instantiate(resourceManager.NeedUnlockBlocks[name]);
                    //disable colliders and block behaviour
                    if (clone.GetComponent<BoxCollider2D>() != null)
                    {
                        clone.GetComponent<BoxCollider2D>().enabled = false;
                    }
                    else
                    {
                        clone.GetComponent<CircleCollider2D>().enabled = false;
                    }
                    // The clone is display-only: its collider (box if present, otherwise circle)
                    // and its Block behaviour are switched off so it neither collides nor runs
                    // block logic.
                    clone.GetComponent<Block>().enabled = false;

                    float Xscale = clone.transform.localScale.x;
                    float Yscale = clone.transform.localScale.y;
                    float Zscale = clone.transform.localScale.z;
                    clone.transform.localScale = new Vector3(Xscale * blockScaleTimes, Yscale * blockScaleTimes, Zscale);

                    hexObj.SetActive(false);
                    clone.transform.parent = blockItem.transform;
                }
                GameObject text = blockItem.transform.FindChild("Text").gameObject;
                if (gameManager.AccScore >= kv.Key)
                {
                    text.GetComponent<Text>().text = name;
                }
                else
                {
                    text.GetComponent<Text>().text = localizatron.Translate("defaultBlockText") + blockList[name].ScoreLimit;
                }
                // The item is named after its block so UpdateBlockList can find it with FindChild.
                blockItem.name = name;
                blockItem.transform.SetParent(gameObject.transform);
            }
        }
    } 

    public void UpdateBlockList()
    {
        //recover
        foreach (Transform oldTransform in transform)
        {
            // Children are visited in order and reset to unit scale; the walk stops at the first
            // child whose x scale is already at most 1.
            Vector3 oldLocalScale = oldTransform.localScale;
            if (oldLocalScale.x <= 1) {                
                break;
            }
            
            oldTransform.localScale = new Vector3(1, 1, 1);
        }

        if (resourceManager.IncreasedUnlockBlockNames.Count == 0)
        {
            return;
        }

        foreach (string listName in resourceManager.IncreasedUnlockBlockNames) {
            //set new
            Transform itemTransform = gameObject.transform.FindChild(listName);
            GameObject hexObj = itemTransform.FindChild("Image").gameObject;
            // A hidden placeholder means the item already shows its block, so it is not cloned a
            // second time.
            if (!hexObj.activeSelf)
            {
                continue;
            }
            //clone
            GameObject clone = GameObject.Instantiate(resourceManager.NeedUnlockBlocks[listName]);
            //disable colliders and block behaviour
            if (clone.GetComponent<BoxCollider2D>() != null)
            {
                clone.GetComponent<BoxCollider2D>().enabled = false;
            } else
            {
                clone.GetComponent<CircleCollider2D>().enabled = false;
            }
            clone.GetComponent<Block>().enabled = false;

            Vector3 oldScale = clone.transform.localScale;
            clone.transform.localScale = new Vector3(oldScale.x * blockScaleTimes, oldScale.y * blockScaleTimes, oldScale.z);

            hexObj.SetActive(false);
            clone.transform.parent = itemTransform;

            GameObject text = itemTransform.FindChild("Text").gameObject;
            text.GetComponent<Text>().text = listName;
        }
                
        // Clearing the names afterwards means each unlock is applied only once.
        resourceManager.ClearIncreasedBlockNames();
    }
}
