/*
 * Runs the revive dialog. ActiveRevive stores a death callback and shows the countdown. The close
 * button runs that callback and hides the dialog. The video button sets revivePauseFlag, shows an
 * ad and pauses background audio. A finished ad revives through UIManager; any other result falls
 * back to the stored callback. Every result clears the flag and resumes audio.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System;
using System.Collections.Generic;

public class ReviveButtonController : MonoBehaviour
{

    public ReviveTimeCountDown reviveTimeCountDown;
    public GameObject deadScriptObj;

    public Text reviveText;
    public List<GameObject> btnObjList;

    /// <summary>
    /// Read by ReviveTimeCountDown so that the end of the countdown does nothing while an ad is
    /// running.
    /// </summary>
    public bool revivePauseFlag;

    // Use this for initialization
    void Start()
    {
        this.bindBtnEvents();
    }

    private void bindBtnEvents()
    {
        foreach (GameObject btnObj in btnObjList)
        {
            Button button = btnObj.GetComponent<Button>();
            // Each listener passes its own button object, and OnClick dispatches on that object's
            // name.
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
                // Runs the callback stored by ActiveRevive, then hides the dialog.
                laterDead();
                this.gameObject.SetActive(false);
                break;
            case "ButtonVidio":
                revivePauseFlag = true;
                AdManager.Instance.ShowAdVideo(new ShowOptions
                {
                    resultCallback = AdsVideoComplete
                });
                AudioManager.instance.PauseBackAudio();
                break;
            default:
                Debug.Log("undefine name:" + sender.name);
                break;
        }
    }

    private void AdsVideoComplete(ShowResult message)
    {
        // Only Finished revives; Skipped and every other result take the same path as the close
        // button.
        if (message == ShowResult.Finished)
        {
            UIManager.instance.ReviveLife();
            revivePauseFlag = false;
        }
        else if (message == ShowResult.Skipped)
        {
            // no reward here
            revivePauseFlag = false;

            laterDead();
            this.gameObject.SetActive(false);
        }
        else
        {
            revivePauseFlag = false;

            laterDead();
            this.gameObject.SetActive(false);
        }

        AudioManager.instance.ResumeBackAudio();
    }

    public System.Action LaterDead
    {
        get
        {
            return laterDead;
        }
    }

    private System.Action laterDead;
    /// <summary>
    /// Must be called before the dialog's buttons or countdown can use laterDead.
    /// </summary>
    public void ActiveRevive(System.Action callBack)
    {
        this.reviveTimeCountDown.gameObject.SetActive(true);
        this.laterDead = callBack;
    }
}
