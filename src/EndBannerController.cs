/*
 * Shows the image and localized caption for the most recently collected special block. Start makes
 * one hidden copy of the template image per sprite, keyed by sprite name. NextName records which
 * one to show, and ChangeImageObj swaps the visible copy, sets the caption from the block's
 * translated config name and consumes the pending name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class EndBannerController : MonoBehaviour {
    public Text TextName;
    public GameObject image;
    public List<Sprite> itemList;

    private GameObject currentObj;
    private Dictionary<string, GameObject> gameImageList = new Dictionary<string, GameObject>();
    private string nextName = string.Empty;
    // Use this for initialization
    void Start () {
        foreach (Sprite sprite in itemList)
        {
            GameObject imageObj = GameObject.Instantiate(image, image.transform.position, image.transform.rotation); 
            imageObj.name = sprite.name;
            imageObj.GetComponent<Image>().sprite = sprite;
            imageObj.transform.SetParent(image.transform.parent);
            imageObj.transform.localScale = image.transform.localScale;
            imageObj.SetActive(false);
            gameImageList.Add(sprite.name, imageObj);
        }
    }

    public string NextName {
         set{
            // Any name containing "(Clone)" loses its last seven characters, the length of that
            // suffix, e.g. "Gem(Clone)" becomes "Gem", so instance names match the sprite keys.
            if (value.Contains("(Clone)"))
            {
                nextName = value.Substring(0, value.Length - 7);
            }
            else
            {
                nextName = value;
            }
        }
        get {
            return nextName;
        }
    }

    public void ChangeImageObj() {
        // An empty name means nothing is pending, so repeated calls do nothing until NextName is
        // set again.
        if (nextName.Equals(string.Empty))
        {
            return;
        }
        GameObject imageObj = gameImageList[nextName];
        imageObj.SetActive(true);
        if(currentObj != null)
        {
            currentObj.SetActive(false);
        }
        currentObj = imageObj;
        currentObj.SetActive(true);

        BlockItemConfig item = BlockConfig.GetInstance().GetBlockItem(Common.OBJECT_TYPE_SPECIAL_BLOCK, nextName);
        string name = HESingleton<Localizatron>.Instance.Translate(item.Name);
        TextName.gameObject.GetComponent<LocalizatronText>().SetLocalizatronKey("endBannerCollected", "name", name);
        nextName = string.Empty;
    }
}
