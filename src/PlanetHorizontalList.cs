/*
 * Base class for a horizontally paged list of planets built from block prefabs. Init clones each
 * prefab under a copy of initItem and turns its SpriteRenderers into UGUI Images in sorting order.
 * It then lays the items out one viewport width apart and records the list's world x for each
 * index. Update turns mouse drags into whole-item iTween steps, and the arrow buttons call
 * NextPage. After each move, InchingBack snaps the list inside the viewport or onto an item
 * boundary, and LateUpdate refreshes the arrows and currentIndex every frame. Subclasses supply
 * the config, the lock look and hooks for blocked presses and per-frame work.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class PlanetHorizontalList : MonoBehaviour
{
    /// <summary>
    /// Direction codes; CheckOverRange also returns them, with 0 meaning in range, and
    /// endMoveDirection stores them.
    /// </summary>
    public const int MOVE_RIGHT = 1;		//向右移动
    public const int MOVE_LEFT = 2;		//向左移动
    public Camera mainCamera;

    public List<GameObject> btnObjList;
    //整个item列表
    public GameObject itemList;
    //滚动区域
    public RectTransform outTransform;
    //用于排序的行星
    public List<GameObject> itemObjList;
    //向右移动，向左移动按钮
    public GameObject buttonNext;
    public GameObject buttonPre;
    //更新图层sprite的时候作为父节点
    public GameObject initItem;
    //表示当前星球的index
    protected int currentIndex = 0;

    protected Transform itemListTrans;
    protected RectTransform itemListRectTransform;
    //表示起始移动
    private bool startMove = false;
    //表示滑动前最后停止的点
    private Vector3 preMovePoint;
    private Rect outRect;
    //表示小星球所占的宽度
    private float itemLocalWidth;
    //如果重写GetMinMaxX为世界坐标可直接使用此属性
    public float worldItemWidth;
    //表示翻页状态
    private bool pageFlag = false;
    /// <summary>
    /// Item count set in Init; it bounds NextPage and the search in SetCurrentIndex.
    /// </summary>
    private int itemCount = 0;
    //最终星球大小
    public float finalItemScale = 130;
    //行星父节点list
    protected List<GameObject> currentObjList = new List<GameObject>();
    /// <summary>
    /// Names still waiting for their unlock animation; subclasses fill the queue and consume it
    /// from the front.
    /// </summary>
    protected List<string> increasedUnlockBlockNames = new List<string>();
    /// <summary>
    /// When false, Update passes presses to MouseStart and ignores drags.
    /// </summary>
    protected bool touchMoveFlag = true;
    /// <summary>
    /// Direction of the last drag or arrow step; InchingBack uses it to choose which item boundary
    /// to snap to.
    /// </summary>
    private int endMoveDirection = MOVE_RIGHT;
    //保存每个物体的坐标，用于赋值当前星球
    private List<Vector3> positions = new List<Vector3>();

    protected abstract void GetIncreasedUnlockBlockName();
    protected abstract void RefreshUnlock(GameObject parentItem, BlockItemConfig blockItemConfig);
    protected abstract Dictionary<string, BlockItemConfig> GetUnlockBlockConfig();
    protected abstract void UnlockDeal(GameObject parentItem, BlockItemConfig blockItemConfig, bool unlock);
    protected abstract void MouseStart();
    protected abstract void LateUpdateDeal();

    void Start()
    {
        BindBtnEvents();
    }

    /// <summary>
    /// Must run before the list is used, because later code relies on the cached transforms, the
    /// item widths and positions. Calling it again appends to positions and currentObjList a second
    /// time.
    /// </summary>
    public void Init(List<GameObject> allItemObjList, List<string> unlockIndexList)
    {
        //item排序后的集合列表
        this.itemObjList = allItemObjList;
        itemListRectTransform = itemList.GetComponent<RectTransform>();
        itemListTrans = itemList.transform;
        outRect = outTransform.rect;
        //设置item滚动列表的大小
        this.InitItemListSize();

        // This equals the viewport width, since InitItemListSize made every item that wide.
        itemLocalWidth = itemListRectTransform.sizeDelta.x / itemObjList.Count;

        //设置星球父节点的位置
        this.InitItemObjPosition(unlockIndexList);
        //保存每个item位置
        float[] minMaxX = GetMinMaxX(this.itemListRectTransform,false);
        // World width of one item. positions[i] is the current list x minus i widths: with a width
        // of 2 and an x of 5, indexes 0, 1 and 2 map to 5, 3 and 1, so higher indexes need the
        // list further left.
        worldItemWidth = (minMaxX[1] - minMaxX[0])/ itemObjList.Count;
        itemCount = allItemObjList.Count;
        if (itemCount > 0)
        {
            for (var i = 0; i < itemCount; i++)
            {
                var x = this.itemListTrans.position.x - i * worldItemWidth;
                this.positions.Add(new Vector3(x, this.itemListTrans.position.y, this.itemListTrans.position.z));
            }
        }
        currentIndex = 0;
    }

    /// <summary>
    /// Sizes initItem to the viewport and the list to count times that width. Example: a 400-wide
    /// viewport and 5 items give a width of 2000 and an anchoredPosition x of (2000 - 400) / 2 =
    /// 800.
    /// </summary>
    private void InitItemListSize()
    {
        var itemCount = itemObjList.Count;
        var outWidth = this.outRect.width;
        //默认和滚动区域等大
        var item = initItem.GetComponent<RectTransform>();
        item.sizeDelta = new Vector2(this.outRect.width,this.outRect.height);
        var totalWidth = item.rect.width * itemCount;
        var totalHeight = item.rect.height;
        this.itemListRectTransform.anchoredPosition = new Vector2((totalWidth - outWidth) / 2, 0);
        this.itemListRectTransform.sizeDelta = new Vector2(totalWidth, totalHeight);
    }

    /// <summary>
    /// Builds one parent per prefab in itemObjList order, at local x = left edge + half an item + j
    /// items. Each parent is added to currentObjList in the same order, so list indexes line up
    /// with positions.
    /// </summary>
    private void InitItemObjPosition(List<string> unlockIndexList)
    {
        //左边界 + item宽度的一半
        float[] minMaxX = GetMinMaxX(itemListRectTransform, true);
        var x = minMaxX[0] + this.itemLocalWidth / 2;
        var j = 0;
        var blockConfigList = GetUnlockBlockConfig();
        foreach (var item in this.itemObjList)
        {
            //item需要挂一个父节点，用于合并sprite层，因为要把妖怪移到中间去，初始blockItem里的部分组件不用
            var parentItem = Instantiate(this.initItem);
            // The copy's Block and CircleCollider2D are turned off, so it only displays.
            var itemObj = Instantiate(item);
            var initObj = parentItem.transform.FindChild("InitObj");
            //关闭功能
            itemObj.GetComponent<Block>().enabled = false;
            itemObj.GetComponent<CircleCollider2D>().enabled = false;
            //item挂在父节点下面
            itemObj.transform.SetParent(initObj);
            //充满屏幕
            itemObj.transform.localScale = new Vector3(finalItemScale, finalItemScale, 1);
            itemObj.transform.localPosition = new Vector3(0, 0, 0);
            var name = itemObj.name;
            // Instantiate appends "(Clone)", which is 7 characters. Stripping it, e.g.
            // "Earth(Clone)" to "Earth", lets later lookups by this child's name match config keys
            // and queued names.
            if (name.Contains("(Clone)")){
                itemObj.name = name.Substring(0,name.Length-7);
            }
            //关闭星球的动画
            var anim = itemObj.GetComponent<Animator>();
            anim.enabled = false;
            //取到物体的第一个子物体
            var objChild = itemObj.transform.GetChild(0);
			// GetChild(0) requires the prefab to have at least one child. With more than one
			// child, the children of the object itself are converted; with exactly one, the
			// children of that single child are.
			if (itemObj.transform.childCount > 1)
			{
                objChild = itemObj.transform;
			}
            //取SpriteRenderer替换成UGUI的Image
            this.ChangeGameObjToUI(objChild);
            //生成完UI后重新打开动画，防止更换Relative后动画莫名其妙变大
            anim.enabled = true;
            parentItem.transform.SetParent(itemListRectTransform);
            parentItem.transform.localPosition = new Vector3(x + this.itemLocalWidth * j, 0, 0);
            //父节点本身不需要放大
            parentItem.transform.localScale = new Vector3(1, 1, 1);
            parentItem.SetActive(true);
            //设置解锁项
            this.UnlockDeal(parentItem,blockConfigList[item.name], unlockIndexList.Contains(item.name));
            currentObjList.Add(parentItem);
            j++;
        }
    }

    //为了更换Relative的层级关系，所以必须把Relative改为Image
    private void ChangeGameObjToUI(Transform rootTrans)
    {
        // Converts two levels only, the direct children and their children, and reorders each
        // level on its own; deeper descendants keep their SpriteRenderers.
        var childCount = rootTrans.childCount;
        var childList = new List<ItemAssistObj>();
        for (var i = 0; i < childCount; i++)
        {
            var childObj = rootTrans.GetChild(i).gameObject;
            this.ChangeSpriteToImage(childObj,childList);
            //处理子物体里的子物体，根据规则来看这个子物体没有子物体
            if (childObj.transform.childCount > 0)
            {
                var childChildCount = childObj.transform.childCount;
                var childChildList = new List<ItemAssistObj>();
                for (var k = 0; k < childChildCount; k++)
                {
                    var childChildObj = childObj.transform.GetChild(k).gameObject;
                    this.ChangeSpriteToImage(childChildObj,childChildList);
                }
                this.ChangeChildOrder(childObj.transform,childChildList);
            }
        }
        //最后更换一级子节点的层级
        this.ChangeChildOrder(rootTrans,childList);
    }

    private void ChangeChildOrder(Transform rootTrans,List<ItemAssistObj> childList)
    {
        // Sorted by ascending sortingOrder, so higher orders end up later among siblings and draw
        // on top in UGUI. List.Sort is not stable, so children with equal orders may change
        // places.
        childList.Sort();
        // Detaching and re-adding the listed children in sorted order sets their sibling order,
        // and local positions saved earlier are restored afterwards. Children without a sprite
        // stay where they are.
        foreach (var item in childList)
        {
            item.gameObj.transform.SetParent(null);
        }
        foreach (var item in childList)
        {
            item.gameObj.transform.SetParent(rootTrans);
            item.gameObj.GetComponent<RectTransform>().localPosition = item.localPosition;
        }
    }
          
    /// <summary>
    /// Objects without a SpriteRenderer are skipped and left out of childList. Otherwise the
    /// renderer is disabled rather than removed, its sprite is copied to a new Image and a
    /// ColorFollow is added. The sorting order and local position are saved for ChangeChildOrder.
    /// </summary>
    private void ChangeSpriteToImage(GameObject childObj,List<ItemAssistObj> childList)
    {
        var trans = childObj.transform;
        var localPos = trans.localPosition;

        var render = childObj.GetComponent<SpriteRenderer>();
		if (render == null)
		{
            return;
		}
        //为了不更改原对象，保存相应属性后删除组件
		var childAssistObj = new ItemAssistObj();
		childAssistObj.order = render.sortingOrder;
		childAssistObj.orderName = render.sortingOrder + "_" + childObj.name;
        childAssistObj.localPosition = localPos;
        childAssistObj.gameObj = childObj;
        childList.Add(childAssistObj);
        var image = childObj.AddComponent<Image>();
        image.sprite = render.sprite;
        childObj.AddComponent<ColorFollow>();
        render.enabled = false;
    }

    class ItemAssistObj: IComparable<ItemAssistObj>
    {
        public int order;
        public string orderName;
        public Vector3 localPosition;
        public GameObject gameObj;

        /// <summary>
        /// Compares only order, which is the key ChangeChildOrder sorts by.
        /// </summary>
        public int CompareTo(ItemAssistObj item)
        {
            return order.CompareTo(item.order);
        }
    }


    //绑定事件
    private void BindBtnEvents()
    {
        foreach (GameObject btnObj in btnObjList)
        {
            Button btn = btnObj.GetComponent<Button>();
            btn.onClick.AddListener(() => {
                OnClick(btnObj);
            });
        }
    }

    private void OnClick(GameObject sender)
    {
        switch (sender.name)
        {
            // ButtonLeft steps back to a lower index, ButtonRight forward to a higher one.
            case "ButtonLeft":
                NextPage(true);
                break;
            case "ButtonRight":
                NextPage(false);
                break;
            default:
                Debug.Log("undefine name:" + sender.name);
                break;
        }
    }

    /// <summary>
    /// 箭头点击左右翻页
    /// </summary>
    /// <param name="next">To left or right.</param>
    private void NextPage(bool next)
    {
        // Steps currentIndex by one and tweens the list to positions for the new index; at either
        // end it returns without moving. pageFlag blocks drags until InchingBack runs on
        // completion, and InchingBack then just clears the flag unless the list ended past an
        // edge.
        Vector3 targetPos = new Vector3();
        if (next)
        {
            if (currentIndex == 0)
            {
                return;
            }
            targetPos = positions[--this.currentIndex];
            endMoveDirection = MOVE_RIGHT;
        }
        if (!next)
        {
            if (currentIndex == this.itemCount - 1)
            {
                return;
            }
            targetPos = positions[++this.currentIndex];
            endMoveDirection = MOVE_LEFT;
        }
        //页面游动状态
        this.pageFlag = true;
        // iTween calls InchingBack through SendMessage on this object, so the name string must
        // match the method.
        iTween.MoveTo(itemListRectTransform.gameObject, iTween.Hash(
            "position", targetPos,
            "easeType", "easeOutCirc",
            "oncomplete", "InchingBack",
            "oncompletetarget", gameObject));

    }

    /// <summary>
    /// The 0.1 world-unit tolerance keeps an arrow hidden when the list edge is only slightly off
    /// the viewport edge. Each frame the index is then read back from the list position, and the
    /// subclass hook runs after that.
    /// </summary>
    void LateUpdate()
    {
        //处理按钮显示
        if (currentObjList.Count <= 1)
        {
            this.buttonNext.SetActive(false);
            this.buttonPre.SetActive(false);
            return;
        }
        float[] itemLimit = GetMinMaxX(this.itemListRectTransform,false);
        float[] outLimit = GetMinMaxX(this.outTransform,false);
        if (itemLimit[1] <= outLimit[1] + 0.1)
        {
            this.buttonNext.SetActive(false);
        }
        else
        {
            this.buttonNext.SetActive(true);
        }
        if (itemLimit[0] >= outLimit[0] - 0.1)
        {
            this.buttonPre.SetActive(false);
        }
        else
        {
            this.buttonPre.SetActive(true);
        }
        //设置当前的Index
        SetCurrentIndex();
        LateUpdateDeal();
    }


    /// <summary>
    /// On the press frame GetMouseButton is also true, so the else-if chain sends that frame only
    /// to OnTouchBegin.
    /// </summary>
    void Update()
    {
        if (!touchMoveFlag)
        {
            if (Input.GetMouseButtonDown(0))
            {
                MouseStart();
            }
            return;
        }
        if(Input.GetMouseButtonDown(0)){
            OnTouchBegin(Input.mousePosition);
        }else if(Input.GetMouseButton(0)){
            OnTouchMove(Input.mousePosition);
        }else if(Input.GetMouseButtonUp(0)){
            OnTouchEnd(Input.mousePosition);
        }
    }

    /// <summary>
    /// A press during an arrow tween is ignored, so no drag starts.
    /// </summary>
    private void OnTouchBegin(Vector3 point)
    {
        Vector3 clickPoint;
        RectTransformUtility.ScreenPointToWorldPointInRectangle(outTransform, point, this.mainCamera, out clickPoint);
        if (this.pageFlag ){
            return;
        }
        this.preMovePoint = point;
        this.startMove = true;
    }



    /// <summary>
    /// Only the direction of the drag counts: any frame with horizontal movement tweens the list
    /// one whole item width that way, so a 3-pixel drag right moves it by +worldItemWidth. Once the
    /// list is past either edge, further moves are refused until InchingBack pulls it back.
    /// preMovePoint is updated only after a move.
    /// </summary>
    private void OnTouchMove(Vector3 point)
    {
        if (!this.startMove || pageFlag)
        {
            return;
        }
        var moveX = point.x - this.preMovePoint.x;
		//根据左划还是右划确定物体移动的方向和最后弹回位置
		if (moveX > 0)
		{
            moveX = this.worldItemWidth;
            endMoveDirection = MOVE_RIGHT;
		}else if (moveX < 0)
		{
            moveX = - this.worldItemWidth;
            endMoveDirection = MOVE_LEFT;
		}
        //如果moveX不等于0，并且物体还在边界内，则可以隔着沾的移动
		if (moveX == 0 || CheckOverRange() > 0)
		{
			return;
		}

        iTween.MoveBy(itemListRectTransform.gameObject, iTween.Hash(
        "x", moveX,
        "easeType", "easeOutCirc"));
        this.preMovePoint = point;

    }

    /// <summary>
    /// Releasing always ends with InchingBack, which snaps the list to an edge or an item boundary.
    /// </summary>
    private void OnTouchEnd(Vector3 point)
    {
        if (!this.startMove || this.pageFlag)
        {
            return;
        }
        startMove = false;
        this.InchingBack();

    }

    /// <summary>
    /// 移到界内
    /// </summary>
    /// <param name="moveX">Move x.</param>
    private void MoveBack(float moveX)
    {
        // Stopping running tweens first keeps a drag step from adding to the snap; currentIndex is
        // re-read when the snap ends.
        iTween.Stop(itemListRectTransform.gameObject);
        iTween.MoveBy(itemListRectTransform.gameObject, iTween.Hash(
        "x", moveX,
        "easeType", "easeOutCubic",
        "oncomplete", "SetCurrentIndex",
        "oncompletetarget", gameObject));
    }

    /// <summary>
    /// Matches the list x to a stored position within 0.01; in the middle of a tween no index
    /// matches, and currentIndex keeps its value.
    /// </summary>
    private void SetCurrentIndex()
    {

        var currentItemX = this.itemListTrans.position.x;
        for (var i = 0; i < this.itemCount; i++)
        {

		    var currentX = positions[i].x;
		    if (currentItemX <= currentX + 0.01f && currentItemX >= currentX - 0.01f)
		    {
				currentIndex = i;
				return;
			}
        }
    }

    /// <summary>
    /// 获得相对坐标最小的点和最大点的X
    /// </summary>
    /// <returns>The minmax x.</returns>
    /// <param name="rectTrans">Rect trans.</param>
    /// <param name="localFlag">If set to <c>true</c> local flag.</param>
    private float[] GetMinMaxX(RectTransform rectTrans,bool localFlag)
    {
        //Relative左下右下右上左上
        var corners = new Vector3[4];
		// Corner 0 is bottom-left and corner 2 is top-right, so the result is [left x, right x] in
		// local or world space.
		if (localFlag)
		{
            rectTrans.GetLocalCorners(corners);
		}
		else
		{
            //RectTransform 的4个顶点的绝对坐标，必须传入一个长度为4的数组用 来存储结果
            rectTrans.GetWorldCorners(corners);
		}
		var values = new float[2];
		values[0] = corners[0].x;
		values[1] = corners[2].x;
        return values;
    }

    /// <summary>
    /// 位置修正
    /// </summary>
    private void InchingBack()
    {
        // Past the left limit (MOVE_RIGHT), the list moves so its left edge meets the viewport's;
        // past the right limit, so its right edge does. In both cases pageFlag is cleared.
        var s = CheckOverRange();
        float[] itemLimit = GetMinMaxX(this.itemListRectTransform,false);
        float[] outLimit = GetMinMaxX(this.outTransform,false);
        //move toleft
        switch (s)
        {
            case PlanetHorizontalList.MOVE_RIGHT:
                MoveBack(outLimit[0] - itemLimit[0]);
                this.pageFlag = false;
                break;
                //move to right
            case PlanetHorizontalList.MOVE_LEFT:
                MoveBack(outLimit[1] - itemLimit[1]);
                this.pageFlag = false;
                break;
            default:
                // An arrow tween's completion ends here without snapping, since it tweened to a
                // stored item position.
                if(pageFlag){
                    pageFlag = false;
                    return;
				}
                //根据滑动方向来进行退回,不是很适合
				if (itemLimit[0] < outLimit[0])
				{
					// Snaps by the remainder. Example: with width 2 and the list 5 units past the
					// left edge, leftx is 1. After a leftward move the list shifts -1 to 6, three
					// items; otherwise it shifts +1 to 4.
					var leftx = Mathf.Abs(itemLimit[0] - outLimit[0])%worldItemWidth;
					if (leftx == 0){
						return;
					}
					if (endMoveDirection == MOVE_LEFT)
					{
						MoveBack(leftx - worldItemWidth);
						return;
					}
					MoveBack(leftx);
				}
                break;
        }
    }

    /* if overrange this rect return other wise return 0*/
    private int CheckOverRange()
    {
        // The left edge is checked first, so if both ends are inside the viewport MOVE_RIGHT wins;
        // the 0.01 margin treats nearly aligned edges as in range.
        float[] itemLimit = GetMinMaxX(this.itemListRectTransform,false);
        float[] outLimit = GetMinMaxX(this.outTransform,false);
        if (itemLimit[0] >= outLimit[0] + 0.01f)
        {
            //move to left
            return PlanetHorizontalList.MOVE_RIGHT;
        }
        if (itemLimit[1] <= outLimit[1] - 0.01f)
        {
            //move to right
            return PlanetHorizontalList.MOVE_LEFT;
        }
        return 0;
    }

    /// <summary>
    /// The method is for quick move to item which you want
    /// </summary>
    /// <param name="index">Index.</param>
    public void MoveToItem(int index){

        // Sets the position directly, with no tween: the list's left edge is aligned to the
        // viewport's, then shifted left by index items. Index 2 with width 2 ends 4 units left of
        // aligned. currentIndex is not changed here.
        var offset = index * worldItemWidth;
        float[] itemLimit = GetMinMaxX(this.itemListRectTransform, false);
        float[] outLimit = GetMinMaxX(this.outTransform, false);
        var cha = outLimit[0] - itemLimit[0];
        this.itemListRectTransform.position = new Vector3(this.itemListRectTransform.position.x + cha - offset, this.itemListRectTransform.position.y, this.itemListRectTransform.position.z);
    }

    /// <summary>
    /// Shows the item as unlocked and reapplies UnlockDeal with unlock set to true, finding the
    /// config by the item's stripped child name.
    /// </summary>
    public void UnlockItem(int index){

        var initObj = currentObjList[index].transform.FindChild("InitObj").gameObject;
        initObj.SetActive(true);
        currentObjList[index].transform.FindChild("Image").gameObject.SetActive(false);
        var objName = initObj.transform.GetChild(0).name;
        var blockConfigList = GetUnlockBlockConfig();
        this.UnlockDeal(currentObjList[index],blockConfigList[objName],true);

    }

    //获得最近新解锁的星球的角标
    public  int GetIncreasedUnlockFirstIndex()
    {
        // Returns the index of the item named first in the queue, or 0 if no item matches. On the
        // way, RefreshUnlock refreshes every item's score text.
        var blockConfigList = GetUnlockBlockConfig();
        var index = 0;

        //用来判断需要检测剩余的
        var currentPro = string.Empty;
        if (increasedUnlockBlockNames.Count != 0)
        {
            currentPro = increasedUnlockBlockNames[0];
        }
        var itemCount = currentObjList.Count;
        for (var i = 0; i < itemCount; i++)
        {
            var initObj = currentObjList[i].transform.FindChild("InitObj").gameObject;
            var objName = initObj.transform.GetChild(0).name;

            //刷新分数
            this.RefreshUnlock(currentObjList[i],blockConfigList[objName]);
            if (objName.Equals(currentPro))
            {
                index = i;
            }
        }
        return index;
    }

    /// <summary>
    /// Orthographic bounds of mainCamera in world units: half the height is orthographicSize and
    /// half the width is that times aspect. Size 5 and aspect 2 at x 0 give leftX -10 and rightX
    /// 10.
    /// </summary>
    private Dictionary<string, float> GetCameraBoundary()
    {

        var bottomY = this.mainCamera.transform.position.y - this.mainCamera.orthographicSize;
        var rightX = this.mainCamera.orthographicSize * this.mainCamera.aspect + this.mainCamera.transform.position.x;
        var leftX = this.mainCamera.transform.position.x - this.mainCamera.orthographicSize * this.mainCamera.aspect;
        var map = new Dictionary<string, float>();
        map.Add("bottomY", bottomY);
        map.Add("rightX", rightX);
        map.Add("leftX", leftX);
        return map;
    }

    /// <summary>
    /// Uses outTransform's local corners, so pos must be in that rect's local space; true means pos
    /// is outside its x range.
    /// </summary>
    private bool CheckOverTouchArea(Vector3 pos)
    {
        var values = GetMinMaxX(this.outTransform, true);

        //overrange
        if (pos.x < values[0] || pos.x > values[1])
        {
            return true;
        }
        return false;
    }

}
