/*
 * Handles the planet panel's buttons: switching between two views, sharing and going back. The
 * four toggle buttons are found by name in btnObjList, and which of them is active doubles as the
 * view state. RefreshShareBtn and GetShareMessage both branch on whether galaxyBtn is active.
 * Start picks the share image by the current language and stores it in share, which CloseShare and
 * OpenShare then switch. RefreshPlanetList refreshes both lists and resets the toggles to the
 * galaxyBtn layout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class PlanetButtonController : MonoBehaviour
{

    public List<GameObject> btnObjList;

    private GameObject solarBtn;
    private GameObject galaxyBtn;
    private GameObject solarBtnSelect;
    private GameObject galaxyBtnUnSelect;
    public Animator starAnim;
    public GalaxyPlanetListController galaxyPlanetListController;
    public SolarListController solarListController;
    public GameObject imageShare;
    public GameObject imageWeixin;
    private GameObject share;
    /// <summary>
    /// True when the language is "zh-CN"; it selects the other share image, the other share call
    /// and the other message key.
    /// </summary>
    bool zhFlag = false;


    // Use this for initialization
    void Start()
    {
        // The language is read once here, so a later language change does not swap the share
        // image.
        bindBtnEvents();
        if (HESingleton<Localizatron>.Instance.GetCurrentLanguage().Equals("zh-CN"))
        {
            imageShare.SetActive(false);
            imageWeixin.SetActive(true);
            share = imageWeixin;
            zhFlag = true;
        }
        else
        {
            imageWeixin.SetActive(false);
            share = imageShare;
        }
    }

    /// <summary>
    /// Every listed button gets a click listener, but only the four toggle names are cached. If the
    /// list lacks one of them, that field stays null for OnClick and RefreshPlanetList.
    /// </summary>
    private void bindBtnEvents()
    {
        foreach (GameObject btnObj in btnObjList)
        {
          Button btn = btnObj.GetComponent<Button>();
			  btn.onClick.AddListener(() => {
                  OnClick(btnObj);
              });
			  switch (btnObj.name)
			  {
                  case "SolarBtn":
                      this.solarBtn = btnObj;
                      break;
				  case "SolarBtnSelect":
					  this.solarBtnSelect = btnObj;
					  break;
				  case "GalaxyBtn":
					  this.galaxyBtn = btnObj;
					  break;
				  case "GalaxyBtnUnSelect":
					  this.galaxyBtnUnSelect = btnObj;
					  break;
				  default:
					  break;
			  }
        }
    }

    private void OnClick(GameObject sender)
    {
        AudioManager.instance.PlayUIAudio(AudioManager.UIAudioTypeEnum.ClickButton);
        switch (sender.name)
        {
            case "SolarBtn":
				// The current state of layer 0 is the guard: the switch plays only when the
				// animator is not already in SolarSwitch, so repeated clicks do nothing.
				if (!starAnim.GetCurrentAnimatorStateInfo(0).IsName("SolarSwitch"))
				{
                    starAnim.Play("SolarSwitch");
                    solarBtnSelect.SetActive(true);
                    solarBtn.SetActive(false);
                    galaxyBtn.SetActive(false);
                    galaxyBtnUnSelect.SetActive(true);
                    RefreshShareBtn();
				}
                break;
            case "GalaxyBtnUnSelect":
				// Leaving works only from the SolarSwitch state; PlanetSwitch then plays, and the
				// toggles return to the same layout RefreshPlanetList sets.
				if (starAnim.GetCurrentAnimatorStateInfo(0).IsName("SolarSwitch"))
				{
					starAnim.Play("PlanetSwitch");
					solarBtnSelect.SetActive(false);
					solarBtn.SetActive(true);
					galaxyBtn.SetActive(true);
					galaxyBtnUnSelect.SetActive(false);
                    RefreshShareBtn();
				}
				break;
            // The "zh-CN" path passes the same translated message for both text arguments, plus
            // the stored image path and the URL. Other languages share a screenshot with the
            // message and the URL.
            case "ButtonShare ":
                if (zhFlag)
                {
                    string imagePath = ResourceManager.GetInstance().shareImagePath;
                    HEShareKit.WXShareAppContent(GetShareMessage(), GetShareMessage(), imagePath, Common.GetInstance().UrlToShare, 1);
                }
                else
                {
                    HEPlatform.ShareWithScreenshot(GetShareMessage(), Common.GetInstance().UrlToShare);
                }
                break;
            case "ButtonBack":
                UIManager.instance.ActiveEndPanel(true);
                UIManager.instance.ActivePlanetPanel(false);
                break;
            default:
                Debug.Log("undefine name:" + sender.name);
                break;
        }
    }

    /// <summary>
    /// Resets the toggles to the layout with galaxyBtn active, so the share state is then decided
    /// by the owned unlock prefab count.
    /// </summary>
    public void RefreshPlanetList() {
        galaxyPlanetListController.RefreshPlanetList();
        solarListController.RefreshPlanetList();
        solarBtnSelect.SetActive(false);
        solarBtn.SetActive(true);
        galaxyBtn.SetActive(true);
        galaxyBtnUnSelect.SetActive(false);
        RefreshShareBtn();
    }

    /// <summary>
    /// With galaxyBtn active, sharing needs at least one owned unlock prefab; otherwise it needs at
    /// least one owned special block.
    /// </summary>
    private void RefreshShareBtn() {
        if (galaxyBtn.activeSelf)
        {
            //如果第一个就没有被解锁
            var count = ResourceManager.GetInstance().OwnedUnlockBlockPrefabs.Count;
            if (count == 0)
            {
                CloseShare();
            }
            else
            {
                OpenShare();
            }
        }
        else
        {
            if (GameManager.GetInstance().GetOwnedSpecialBlocksNum() == 0)
            {
                CloseShare();
            }
            else
            {
                OpenShare();
            }
        }
    }

    /// <summary>
    /// Chooses a localization key and a name argument. Example: in the galaxyBtn layout with 3 of 5
    /// unlock configs owned, the third owned prefab's name fills "name". With all 5 owned, the
    /// all-planets key is used with no arguments.
    /// </summary>
    private string GetShareMessage() {

        string id = "unlockPlanetShare";
        if (zhFlag)
        {
            id = "wxPlanetShare";
        }
        if (galaxyBtn.activeSelf)
        {
            var count = ResourceManager.GetInstance().OwnedUnlockBlockPrefabs.Count;
            var totalCount = BlockConfig.GetInstance().GetBlockList(Common.OBJECT_TYPE_UNLOCK_BLOCK).Count;
            if (count == totalCount)
            {
                id = "allPlanetShare";
                return HESingleton<Localizatron>.Instance.Translate(id);
            }
            // Indexing count-1 needs at least one owned prefab; RefreshShareBtn disables sharing
            // when there is none.
            var prefab = ResourceManager.GetInstance().OwnedUnlockBlockPrefabs[count-1];
            return HESingleton<Localizatron>.Instance.Translate(id,"name",prefab.name);
        }
        // In the other layout, exactly 9 owned special blocks selects the completion message.
        if (GameManager.GetInstance().GetOwnedSpecialBlocksNum() == 9)
        {
            id = "allPlanetShare";
            return HESingleton<Localizatron>.Instance.Translate(id);
        }
        return HESingleton<Localizatron>.Instance.Translate(id, "name", GameManager.GetInstance().LastSpecialBlockName);

    }

    /// <summary>
    /// The Button sits on share's parent. share is assigned in Start, so both methods need Start to
    /// have run.
    /// </summary>
    public void CloseShare() {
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
