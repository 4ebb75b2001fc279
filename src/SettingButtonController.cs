/*
 * Wires the settings panel. Start registers PaymentComplete with HEGspKit and attaches listeners
 * to five named children. OnClick dispatches on the clicked name to close the panel, restore
 * purchases, toggle audio, request the ad-removal purchase or show achievements. A successful
 * payment turns ads off through GameManager and hides the ad button. ActiveInit hides the ad
 * button as well when ads are already off, and moves it to the IAP button's place.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class SettingButtonController : MonoBehaviour {
    public GameObject buttonAd;
    public GameObject buttonIap;
	// Use this for initialization
	void Start () {
        HEGspKit.PaymentComplete = PaymentComplete;

        this.bindBtnEvents();
	}

    private void bindBtnEvents()
    {
        // Each name must match a direct child of this object, because the lookup result is used
        // without a check.
        List<string> buttonNameList = new List<string>();
        buttonNameList.Add("ButtonClose");
        buttonNameList.Add("ButtonCloseIAP");
        buttonNameList.Add("ButtonSound");
        buttonNameList.Add("ButtonAD");
        buttonNameList.Add("ButtonGlory");

        foreach (string btnName in buttonNameList)
        {
            GameObject btnObj = transform.FindChild(btnName).gameObject;
            
            Button button = btnObj.GetComponent<Button>();
            button.onClick.AddListener(() =>
            {
                OnClick(btnObj);
            });
        }
    }

    private void OnClick(GameObject sender)
    {
        AudioManager.instance.PlayUIAudio(AudioManager.UIAudioTypeEnum.ClickButton);

        switch (sender.name)
        {
            case "ButtonClose":
                UIManager.instance.DiActiveSetting();
                break;
            case "ButtonCloseIAP":
                HEGspKit.RestoreIAP();
                break;
            case "ButtonSound":
                GameManager gm = GameManager.GetInstance();
                // Turning audio off hides the button's own Image and shows its child named Image;
                // turning it on reverses both.
                if (gm.AudioEnable)
                {
                    gm.CloseAudio();
                    sender.GetComponent<Image>().enabled = false;
                    sender.transform.FindChild("Image").gameObject.SetActive(true);
                }
                else
                {
                    gm.OpenAudio();
                    sender.GetComponent<Image>().enabled = true;
                    sender.transform.FindChild("Image").gameObject.SetActive(false);
                }
                break;
            case "ButtonAD":
                // A purchase is requested only while ads are still enabled.
                if (!GameManager.GetInstance().CloseAd)
                {
                    HEGspKit.RequestPayment("solartrek_iap001");
                }
                break;
            case "ButtonGlory":
                HEGameKit.ShowAchievements();
                break;
            default:
                Debug.Log("undefine name:" + sender.name);
                break;
        }
    }

    private void PaymentComplete(object sender, HEGameLibEventArgs e)
    {
        // Expects "identifier,status". For example, "abc,Success" gives identifier abc and status
        // Success. A message with no comma makes the index 1 access throw.
        string[] strList = e.Message.Split(',');
        string transaction_identifier = strList[0];
        string message = strList[1];

        Debug.Log("identifier=" + transaction_identifier + "message=" + message);

        // Any status other than exactly "Success" leaves ads and the button unchanged.
        if (message == "Success")
        {
            GameManager.GetInstance().OpenCloseAd();

            buttonAd.SetActive(false);
        }
    }

    /// <summary>
    /// Call when the panel is shown. The IAP button is always hidden, and the ad button takes its
    /// world position.
    /// </summary>
    public void ActiveInit()
    {
        if (GameManager.GetInstance().CloseAd)
        {
            buttonAd.SetActive(false);
        }

        buttonIap.SetActive(false);
        buttonAd.transform.position = buttonIap.transform.position;
    }
}
