/*
 * Start builds the carousel data from ResourceManager: every unlockable prefab, looked up by name,
 * plus the names of the prefabs the player owns. It hands both lists to OtherPlanetListController
 * and then sets initFlag. The share image picked in Start is the one that Share, CloseShare and
 * OpenShare act on, so those methods depend on Start having run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Panel of the other-planet carousel: starts its list with the unlockable planets in unlock-score
/// order, refreshes it when shown, locks input during an unlock, and switches and binds its share
/// button, which shares the current planet.
/// </summary>
public class OtherPlanetBtnController : MonoBehaviour
{
    public OtherPlanetListController otherPlanetListController;
    public CanvasGroup canvasGroup;
    public GameObject imageShare;
    public GameObject imageWeixin;
    /// <summary>
    /// Holds whichever image Start picked. The Button sits on this image's parent, and Share
    /// compares this field with imageWeixin to choose the share channel; it stays null until Start
    /// runs.
    /// </summary>
    private GameObject share;
    /// <summary>
    /// On the first activation Unity calls OnEnable before Start, so this flag stays false until
    /// Init has run. That keeps OnEnable from refreshing a list that has not been given its data
    /// yet.
    /// </summary>
    private bool initFlag = false;

    void Start()
    {
        // Only the exact tag "zh-CN" picks the WeChat image; any other tag, such as "en-US", takes
        // the else branch, which hides imageWeixin but leaves imageShare as the scene set it.
        if (HESingleton<Localizatron>.Instance.GetCurrentLanguage().Equals("zh-CN"))
        {
            imageShare.SetActive(false);
            imageWeixin.SetActive(true);
            share = imageWeixin;
        }
        else
        {
            imageWeixin.SetActive(false);
            share = imageShare;
        }
        // Each Start adds one Share listener to the Button on the chosen image's parent.
        share.transform.parent.gameObject.GetComponent<Button>().onClick.AddListener(Share);

        ResourceManager resourceManager = ResourceManager.GetInstance();
        List<GameObject> planetPrefabs = new List<GameObject>();
        // Flattens each score's list of names into one prefab list in the order the dictionary
        // enumerates; a name missing from NeedUnlockBlocks throws KeyNotFoundException.
        foreach (KeyValuePair<int, List<string>> kv in resourceManager.BlockConfigList.NeedUnlockBlockScoreList)
        {
            foreach (string blockName in kv.Value)
            {
                planetPrefabs.Add(resourceManager.NeedUnlockBlocks[blockName]);
            }
        }
        // Owned planets are passed by GameObject name, not by reference.
        List<string> ownedNames = new List<string>();
        foreach (GameObject obj in resourceManager.OwnedUnlockBlockPrefabs)
        {
            ownedNames.Add(obj.name);
        }
        otherPlanetListController.Init(planetPrefabs, ownedNames);
        initFlag = true;
        otherPlanetListController.RefreshPlanetList();
    }

    void OnEnable()
    {
        if (initFlag)
        {
            otherPlanetListController.RefreshPlanetList();
        }
    }

    public void SetActiveCanvasGroup(bool flag)
    {
        canvasGroup.interactable = flag;
        canvasGroup.blocksRaycasts = flag;
    }

    private void Share()
    {
        string planetName = otherPlanetListController.GetCurrentObjName();
        if (share == imageWeixin)
        {
            // The "{name}" placeholder in the text is filled with the planet's name; the same
            // message is sent as both the title and the description.
            string message = HESingleton<Localizatron>.Instance.Translate("wxPlanetShare", "name", planetName);
            HEShareKit.WXShareAppContent(message, message, ResourceManager.GetInstance().shareImagePath, Common.GetInstance().UrlToShare, 1);
        }
        else
        {
            HEPlatform.ShareWithScreenshot(HESingleton<Localizatron>.Instance.Translate("unlockPlanetShare", "name", planetName), Common.GetInstance().UrlToShare);
        }
    }

    /// <summary>
    /// Greys the share button out by disabling the Button and showing the "ImageDisable" child in
    /// place of "Image". If either child is missing, FindChild returns null and the call throws.
    /// </summary>
    public void CloseShare()
    {
        var button = share.transform.parent.gameObject.GetComponent<Button>();
        button.interactable = false;
        share.transform.FindChild("Image").gameObject.SetActive(false);
        share.transform.FindChild("ImageDisable").gameObject.SetActive(true);
    }

    public void OpenShare()
    {
        var button = share.transform.parent.gameObject.GetComponent<Button>();
        button.interactable = true;
        share.transform.FindChild("Image").gameObject.SetActive(true);
        share.transform.FindChild("ImageDisable").gameObject.SetActive(false);
    }
}
