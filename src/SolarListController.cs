/*
 * Builds and refreshes a two-column list of special blocks. Start walks
 * ResourceManager.SpecialBlocks and clones alternating left and right templates. Into each clone
 * it places a scaled, inert copy of the block prefab whose sprites are converted to UI Images.
 * Every entry shows the translated name and a chip count against the config's ScoreLimit. Entries
 * at or over the limit show full brightness with the lock and counter hidden; the rest are dimmed
 * to colorLock. RefreshPlanetList re-checks entries that are still locked. Entries and block
 * copies are named by key so the refresh can find their config.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SolarListController : MonoBehaviour {
	/// <summary>
	/// Sort record for one converted sprite child, ordered by its renderer's sortingOrder so that
	/// UI sibling order can follow it.
	/// </summary>
	private class ItemAssistObj : IComparable<ItemAssistObj>
	{
		public int order;
		public string orderName;
		public Vector3 localPosition;
		public GameObject gameObj;

		public int CompareTo(ItemAssistObj item)
		{
			return order.CompareTo(item.order);
		}
	}

	public GameObject standardLeftItem;
	public GameObject standardRightItem;

	private GameManager gameManager;
	private ResourceManager resourceManager;
	private Localizatron localizatron;

	/// <summary>
	/// Multiplies the prefab's x and y scale, so 0.5 becomes 40; z is unchanged.
	/// </summary>
	public int blockScaleTimes = 80;
	/// <summary>
	/// Grey level from 0 to 255 used for locked blocks; 115 gives about 0.45 per channel.
	/// </summary>
	public float colorLock = 115;

	// Use this for initialization
	void Start () {
		this.gameManager = GameManager.GetInstance();
		this.resourceManager = ResourceManager.GetInstance();
		localizatron = HESingleton<Localizatron>.Instance;

		this.CreateBlockList();
	}

	private void CreateBlockList()
	{
		var list = this.resourceManager.SpecialBlocks;

		// Starts at 1 so that odd entries use the left template and even entries the right. It is
		// not reset per group, so the alternation runs across all groups.
		int count = 1;
		GameObject standObj = this.standardLeftItem;
		foreach(var item in list)
		{
			foreach(var value in item.Value)
			{
				if(count % 2 == 0)
				{
					standObj = this.standardRightItem;
				}
				else
				{
					standObj = this.standardLeftItem;
				}

				string key = value.Value.name;

				var itemObj = GameObject.Instantiate(standObj);
				itemObj.SetActive(true);
				var itemTitle = itemObj.transform.FindChild("TitleText").gameObject;
				var titleObj = itemTitle.transform.FindChild("Title").gameObject;
				var numberObj = itemTitle.transform.FindChild("Number").gameObject;

				// The title opens with "(" and the counter closes it, as in "(Name" plus "3/10)".
				// Unlocked entries hide the counter and append ")" to the title instead.
				titleObj.GetComponent<Text>().text =  "(" + localizatron.Translate(key, null, null);
				var config = BlockConfig.GetInstance().GetBlockItem(Common.OBJECT_TYPE_SPECIAL_BLOCK, key);
				numberObj.GetComponent<Text>().text = String.Format("{0}/{1})", this.gameManager.GetSpecialBlockChipNum(key), config.ScoreLimit);

				var itemBlockObj = itemObj.transform.FindChild("Obj").gameObject;
				var itemRealBlockObj = itemBlockObj.transform.FindChild("RealObj").gameObject;
				var itemLockObj = itemBlockObj.transform.FindChild("Lock").gameObject;

				// The copy is named by key, and its colliders and Block script are disabled so it
				// takes no part in physics or block behaviour.
				var realBlock = GameObject.Instantiate(value.Value);
				realBlock.name = key;
				// A prefab with neither collider makes the else branch throw.
				if(realBlock.GetComponent<BoxCollider2D>() != null)
				{
					realBlock.GetComponent<BoxCollider2D>().enabled = false;
				}
				else
				{
					realBlock.GetComponent<CircleCollider2D>().enabled = false;
				}

				realBlock.GetComponent<Block>().enabled = false;


				Vector3 scaleNum = realBlock.transform.localScale;
				realBlock.transform.localScale = new Vector3(scaleNum.x * this.blockScaleTimes, scaleNum.y * this.blockScaleTimes, scaleNum.z);
				realBlock.transform.parent = itemRealBlockObj.transform;

				// Only the first child of the block is converted; ChangeGameObjToUI handles its
				// children and grandchildren.
				Transform rootObj = realBlock.transform.GetChild(0);
				ChangeGameObjToUI(rootObj);

				// The same unlock test is repeated in UpdateBlockList.
				if (this.gameManager.GetSpecialBlockChipNum(key) >= config.ScoreLimit)
				{
					this.ChangeGameObjLockStatus(rootObj, true);

					itemLockObj.SetActive(false);
					numberObj.SetActive(false);

					var text = titleObj.GetComponent<Text>();
					text.text += ")";
				}
				else
				{
					this.ChangeGameObjLockStatus(rootObj, false);
				}

				itemObj.name = key;

				itemObj.transform.SetParent(this.gameObject.transform);
				// Zeroed after parenting so the block sits at the centre of RealObj.
				realBlock.transform.localPosition = new Vector3(0, 0, 0);
				count++;
			}
		}
	}

	private void UpdateBlockList()
	{
		// Children whose name contains "Item" are skipped; list entries carry block keys as names.
		foreach(Transform item in this.transform)
		{
			string key = item.gameObject.name;
			if(key.Contains("Item"))
			{
				continue;
			}

			// Any entry with an x scale above 1 is reset to unit scale.
			var scaleNum = item.localScale;
			if(scaleNum.x > 1.0f)
			{
				item.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			}

			var itemTitle = item.FindChild("TitleText");
			var titleObj = itemTitle.transform.FindChild("Title").gameObject;
			var numberObj = itemTitle.transform.FindChild("Number").gameObject;

			var itemBlockObj = item.FindChild("Obj");
			var itemLockObj = itemBlockObj.transform.FindChild("Lock").gameObject;
			// Entries already unlocked are skipped, so unlocking is one-way and each title gets
			// its closing bracket only once.
			if(!itemLockObj.activeSelf)
			{
				continue;
			}

			var config = BlockConfig.GetInstance().GetBlockItem(Common.OBJECT_TYPE_SPECIAL_BLOCK, key);
			var chipNum = this.gameManager.GetSpecialBlockChipNum(key);
			if (chipNum >= config.ScoreLimit)
			{
				// RealObj's first child is the block copy, and that copy's first child is the root
				// converted at creation.
				var rootObj = itemBlockObj.FindChild("RealObj").GetChild(0).GetChild(0);
				this.ChangeGameObjLockStatus(rootObj, true);

				itemLockObj.SetActive(false);
				numberObj.SetActive(false);

				var text = titleObj.GetComponent<Text>();
				text.text += ")";
			}
			else
			{
				numberObj.GetComponent<Text>().text = String.Format("{0}/{1})", chipNum, config.ScoreLimit);
			}
		}
	}

	private void ChangeGameObjLockStatus(Transform rootTrans, bool unlock)
	{
		// Unlocked sets every channel to 1; locked sets them to colorLock/255.
		var val = 255f;
		if(!unlock)
		{
			val = this.colorLock;
		}

		// Tints only the children and grandchildren of rootTrans; renderers deeper down keep their
		// colour.
		for(int childCount = rootTrans.childCount, i = 0; i < childCount; i++)
		{
			var obj = rootTrans.GetChild(i).gameObject;
			SpriteRenderer render = obj.GetComponent<SpriteRenderer>();
			if(render != null)
			{
				render.color = new Color(val / 255f, val / 255f, val / 255f);
			}

			if(obj.transform.childCount > 0)
			{
				for(int subChildCount = obj.transform.childCount, j = 0; j < subChildCount; j++)
				{
					var secObj = obj.transform.GetChild(j).gameObject;
					SpriteRenderer subRender = secObj.GetComponent<SpriteRenderer>();
					if(subRender != null)
					{
						subRender.color = new Color(val / 255f, val / 255f, val / 255f);
					}
				}
			}
		}
	}

	private void ChangeGameObjToUI(Transform rootTrans)
	{
		// Converts two levels of children, sorting each level's siblings separately.
		int count = rootTrans.childCount;

		List<ItemAssistObj> childList = new List<ItemAssistObj>();

		for(int i = 0; i < count; i++)
		{
			var obj = rootTrans.GetChild(i).gameObject;
			this.ChangeSpriteToImage(obj, childList);

			if(obj.transform.childCount > 0)
			{
				int subChildCount = obj.transform.childCount;

				List<ItemAssistObj> subChildList = new List<ItemAssistObj>();

				for(int j = 0; j < subChildCount; j++)
				{
					var subObj = obj.transform.GetChild(j).gameObject;

					this.ChangeSpriteToImage(subObj, subChildList);
				}

				this.ChangeChildOrder(obj.transform, subChildList);
			}
		}

		this.ChangeChildOrder(rootTrans, childList);
	}

	private void ChangeChildOrder(Transform rootTrans, List<ItemAssistObj> childList)
	{
		// Ascending sortingOrder. Detaching every listed child first and then reattaching in order
		// puts them last among siblings in ascending order; orders 3, 1, 2 end up as 1, 2, 3, so
		// higher orders draw later.
		childList.Sort();
		// Only the listed children are detached; those without a sprite stay in place.
		foreach(var ast in childList)
		{
			ast.gameObj.transform.SetParent(null);
		}
		foreach(var ast in childList)
		{
			ast.gameObj.transform.SetParent(rootTrans);
			// Restores the local position saved before conversion, which the detach and reattach
			// may have changed.
			ast.gameObj.GetComponent<RectTransform>().localPosition = ast.localPosition;
		}
	}

	private void ChangeSpriteToImage(GameObject childObj, List<ItemAssistObj> childList)
	{
		var localTrans = childObj.transform;
		// Read before Image is added, since Image brings a RectTransform with it.
		Vector3 localPos = localTrans.localPosition;

		SpriteRenderer childRenderer = childObj.GetComponent<SpriteRenderer>();
		if(childRenderer == null)
		{
			return;
		}

		ItemAssistObj ast = new ItemAssistObj();
		ast.order = childRenderer.sortingOrder;
		ast.orderName = string.Format("{0}_{1}", childRenderer.sortingOrder, childObj.name);
		ast.localPosition = localPos;
		ast.gameObj = childObj;

		childList.Add(ast);

		// Copies the sprite into an Image and disables the renderer, so only the UI Image draws.
		var image = childObj.AddComponent<Image>();
		image.sprite = childRenderer.sprite;
		childObj.AddComponent<ColorFollow>();

		childRenderer.enabled = false;
	}

	/// <summary>
	/// Public entry point that re-runs UpdateBlockList on the list that already exists.
	/// </summary>
	public void RefreshPlanetList()
	{
		this.UpdateBlockList();
	}
}
