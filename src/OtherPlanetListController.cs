/*
 * Drives the planet carousel for the unlock-block list, using the scrolling and sprite-to-UI
 * conversion of PlanetHorizontalList. When the list is built, UnlockDeal gives each item its
 * locked or unlocked look. RefreshPlanetList then queues newly unlocked names, and AutoMovePlanet
 * plays one unlock at a time. During an unlock it blocks touch input and schedules SetCurrentObj
 * with Invoke to finish it. A mouse press during that wait goes to MouseStart, which speeds up the
 * animator and finishes the pending unlock at once. The queue increasedUnlockBlockNames and
 * currentIndex are shared with the base class.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OtherPlanetListController : PlanetHorizontalList
{
    /// <summary>
    /// Its "bomb" bool and its speed drive the unlock effect: MouseStart sets speed 10 to
    /// fast-forward it, and AutoMovePlanet sets it back to 1.
    /// </summary>
    public Animator anim;
    public string planetUnlockAnimName;
    public OtherPlanetBtnController parentPanelController;
    /// <summary>
    /// Item last passed to UnlockObj; UnlockIntroduction reads it, so it must be assigned before
    /// that call.
    /// </summary>
    private GameObject globalParentItem;
    /// <summary>
    /// Seconds AutoMovePlanet waits before Invoke runs SetCurrentObj to finish the unlock.
    /// </summary>
    public float autoMoveCallBackTime = 1;
    public float activeIntroTime = 1;
	
	protected override Dictionary<string, BlockItemConfig> GetUnlockBlockConfig()
	{
        return ResourceManager.GetInstance().BlockConfigList.GetBlockList(Common.OBJECT_TYPE_UNLOCK_BLOCK);
    }
    
    /// <summary>
    /// Called once per item from the base InitItemObjPosition and again from UnlockItem. Locked
    /// items show the "Image" overlay and a score line such as "120/500", built from
    /// GameManager.AccScore and the config's ScoreLimit. Unlocked items show the planet under
    /// "InitObj" and disable the score text, which RefreshUnlock later reads as the unlocked
    /// marker.
    /// </summary>
    protected override void UnlockDeal(GameObject parentItem, BlockItemConfig blockItemConfig, bool unlock)
    {
        //解锁处理
        var textName = parentItem.transform.FindChild("Text Name").gameObject.GetComponent<Text>();
        var introOut = parentItem.transform.FindChild("Introduction").FindChild("IntroOut").GetComponent<RectTransform>();
        var introduction = introOut.FindChild("TextIntroduction").gameObject;
        // The introduction text is bound to the config's Introduction key through
        // LocalizatronText; it is hidden below for locked items.
        LocalizatronText localizatronText = introduction.AddComponent<LocalizatronText>();

        localizatronText.Init(blockItemConfig.Introduction, introduction.GetComponent<Text>());

        var textNumber = parentItem.transform.FindChild("Text Number").gameObject.GetComponent<Text>();
        var textEnergy = parentItem.transform.FindChild("Text Energy ").gameObject;

        if (unlock)
        {
            parentItem.transform.FindChild("InitObj").gameObject.SetActive(true);
            parentItem.transform.FindChild("Image").gameObject.SetActive(false);
            textNumber.enabled = false;
            textEnergy.SetActive(false);
        }
        else
        {
            parentItem.transform.FindChild("InitObj").gameObject.SetActive(false);
            parentItem.transform.FindChild("Image").gameObject.SetActive(true);
            
            //介绍的处理
            introduction.SetActive(false);
            var gm = GameManager.GetInstance();
            textNumber.text = gm.AccScore + "/" + blockItemConfig.ScoreLimit;


        }
        textName.text = HESingleton<Localizatron>.Instance.Translate(blockItemConfig.Name, null, null);

    }

    /// <summary>
    /// Appends ResourceManager's new unlock names to the local queue without clearing it first. It
    /// calls SetNewUnlockBlock(0) only when there is at least one new name.
    /// </summary>
    protected override void GetIncreasedUnlockBlockName()
    {
        //新解锁的星球
        var increasedNames = ResourceManager.GetInstance().IncreasedUnlockBlockNames;

        if (increasedNames.Count > 0)
        {
            GameManager.GetInstance().SetNewUnlockBlock(0);
        }

        increasedUnlockBlockNames.AddRange(increasedNames);
    }

    /// <summary>
    /// Score text stays enabled only for items that UnlockDeal built as locked, so items built as
    /// unlocked are skipped; GetIncreasedUnlockFirstIndex calls this for every item.
    /// </summary>
    protected override void RefreshUnlock(GameObject parentItem, BlockItemConfig blockItemConfig)
    {
        //对于没有解锁的item，更新分数
        var textNumber = parentItem.transform.FindChild("Text Number").gameObject.GetComponent<Text>();
        if (textNumber.enabled)
        {
            GameManager gm = GameManager.GetInstance();
            textNumber.text = gm.AccScore + "/" + blockItemConfig.ScoreLimit;
        }
    }

    /// <summary>
    /// The base Update calls this on a mouse press while touchMoveFlag is false, which is during an
    /// unlock started by AutoMovePlanet. If the delayed SetCurrentObj is still pending, it is
    /// cancelled and run now, and the next queued unlock starts straight away. Otherwise only the
    /// animator speed and the audio change.
    /// </summary>
    protected override void MouseStart()
    {
        anim.speed = 10;
        AudioManager.instance.StopUIAudio();
        if (this.IsInvoking())
        {
            CancelInvoke();
            SetCurrentObj();
            //如果没有就直接跳过
            if (increasedUnlockBlockNames.Count != 0)
            {
                AutoMovePlanet();
            }
        }
    }

    /// <summary>
    /// Jumps to the first item before playing unlocks, so with an empty queue the list simply rests
    /// at index 0.
    /// </summary>
    public void RefreshPlanetList()
    {
        //新解锁的星球
        GetIncreasedUnlockBlockName();

        //动起来
        currentIndex = 0;
        MoveToItem(currentIndex);
        AutoMovePlanet();
    }

    /// <summary>
    /// Plays the unlock for the first queued name. Example: with queue [B] and B at index 3, the
    /// list moves to item 3 and item 2 gets its unlocked look. The animation then starts, B is
    /// dequeued, and SetCurrentObj runs after autoMoveCallBackTime seconds.
    /// </summary>
    public void AutoMovePlanet()
    {

        //没有更新
        if (increasedUnlockBlockNames.Count == 0)
        {
            return;
        }
        //获得第一个新解锁的星球
        currentIndex = GetIncreasedUnlockFirstIndex();
        MoveToItem(currentIndex);
        //把更新的前一个星球解锁
        if (currentIndex != 0)
        {
            // The item just before the new one switches to its unlocked look at once, so it is not
            // left locked beside the unlocking item.
            var preItem = currentObjList[currentIndex - 1];
            UnlockObj(preItem);
        }
        var parentItem = currentObjList[currentIndex];
        var disableImage = parentItem.transform.FindChild("Image").gameObject;

        // An inactive lock image means the item already looks unlocked; no animation plays and the
        // name stays queued.
        if (disableImage.activeSelf == false)
        {
            return;
        }
        //如果没有就真解锁了
        touchMoveFlag = false;
        anim.speed = 1;
        anim.Play("Idle");
        anim.SetBool("bomb", true);
        AudioManager.instance.PlayUIAudio(AudioManager.UIAudioTypeEnum.PlanetUnlock);
        parentPanelController.SetActiveCanvasGroup(false);
        increasedUnlockBlockNames.RemoveAt(0);
        // Invoke looks SetCurrentObj up by name, so renaming that method stops the unlock from
        // finishing.
        Invoke("SetCurrentObj", autoMoveCallBackTime);
    }

    public void ResetTouch()
    {
        parentPanelController.SetActiveCanvasGroup(true);
        touchMoveFlag = true;
    }

    private void UnlockObj(GameObject parentItem)
    {
        var disableImage = parentItem.transform.FindChild("Image").gameObject;
        if (disableImage.activeSelf == true)
        {
            disableImage.SetActive(false);
        }

        parentItem.transform.FindChild("InitObj").gameObject.SetActive(true);
        parentItem.transform.FindChild("Text Number").gameObject.SetActive(false);
        parentItem.transform.FindChild("Text Energy ").gameObject.SetActive(false);
        globalParentItem = parentItem;
        
        UnlockIntroduction();
    }

    private void UnlockIntroduction()
    {
        var introOut = globalParentItem.transform.FindChild("Introduction").FindChild("IntroOut").GetComponent<RectTransform>();
        var introduction = introOut.FindChild("TextIntroduction").gameObject;
        introduction.SetActive(true);
    }

    /// <summary>
    /// Finishes one unlock: shows the current item as unlocked, ends the effect, restores input and
    /// calls AddOwnedUnlockBlock once per call.
    /// </summary>
    private void SetCurrentObj()
    {
        var currentItem = currentObjList[currentIndex];
        UnlockObj(currentItem);
        anim.SetBool("bomb", false);
        //设置完item显示后重置按钮事件

        ResetTouch();
        ResourceManager.GetInstance().AddOwnedUnlockBlock();
    }

    /// <summary>
    /// Applies every queued unlock immediately, with no animation or delay; each pass still calls
    /// SetCurrentObj, and so AddOwnedUnlockBlock.
    /// </summary>
    public void DirectActiveAllUnlockPlanet()
    {
        while (increasedUnlockBlockNames.Count != 0)
        {
            currentIndex = GetIncreasedUnlockFirstIndex();
            SetCurrentObj();
            increasedUnlockBlockNames.RemoveAt(0);
        }
    }

    /// <summary>
    /// The base class stripped "(Clone)" from this child's name, so it matches the config keys.
    /// </summary>
    public string GetCurrentObjName()
    {
        var currentItem = currentObjList[currentIndex];
        return currentItem.transform.FindChild("InitObj").GetChild(0).gameObject.name;
    }

    /// <summary>
    /// Runs each LateUpdate after the base has set currentIndex. Sharing is switched off while the
    /// current item's energy text is active, and unlocking hides that text.
    /// </summary>
    protected override void LateUpdateDeal()
    {
        var curItem = currentObjList[currentIndex];
        if (curItem.transform.FindChild("Text Energy ").gameObject.activeSelf)
        {
            parentPanelController.CloseShare();
        }
        else
        {
            parentPanelController.OpenShare();
        }
    }
}
