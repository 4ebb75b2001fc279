using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// Holds the panels and their controllers, filled by the scene, and shows and hides them. The
/// panels stand active at load so that their controllers start; Start hides all but the start panel.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager instance;

    public GameObject startPanel;
    public GameObject startText;
    public GameObject currentPanel;
    public GameObject pauseButton;
    public GameObject pausePanel;
    public ResumeCountDown resumeCountDown;
    public ReviveButtonController reviveButtonController;
    public CarryTimeCountDown carryTimeCountDown;
    public GameObject shield;
    public GameObject endPanel;
    public EndButtonController endButtonController;
    public EndBannerController endBannerController;
    public GameObject planetPanel;
    public PlanetButtonController planetButtonController;
    public GameObject settingPanel;
    public SettingButtonController settingButtonController;
    public Player player;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        bindBtnEvents();
        PreStart();
        DiActiveCarryTime();
        resumeCountDown.gameObject.SetActive(false);
        DiActiveSetting();
    }

    private void bindBtnEvents()
    {
        List<string> buttonNameList = new List<string>();
        buttonNameList.Add("ButtonStart");
        buttonNameList.Add("ButtonSetting");
        foreach (string btnName in buttonNameList)
        {
            GameObject button = GameObject.Find(btnName);
            Button btn = button.GetComponent<Button>();
            btn.onClick.AddListener(delegate ()
            {
                OnClick(button);
            });
        }
    }

    private void OnClick(GameObject sender)
    {
        switch (sender.name)
        {
            case "ButtonStart":
                AudioManager.instance.PlayUIAudio(AudioManager.UIAudioTypeEnum.StartButtonClick);
                GameManager.GetInstance().StartGame();
                break;
            case "ButtonSetting":
                AudioManager.instance.PlayUIAudio(AudioManager.UIAudioTypeEnum.ClickButton);
                settingPanel.SetActive(true);
                settingButtonController.ActiveInit();
                break;
            default:
                Debug.Log("undefine name:" + sender.name);
                break;
        }
    }

    public void StartGame()
    {
        startPanel.SetActive(false);
    }

    /// <summary>
    /// 开场动画播放时关闭其他面板
    /// </summary>
    public void PreStart()
    {
        endPanel.SetActive(false);
        planetPanel.SetActive(false);
        reviveButtonController.gameObject.SetActive(false);
        pausePanel.SetActive(false);
        currentPanel.SetActive(false);
        startText.SetActive(false);
        ActiveShield(false);
    }

    /// <summary>
    /// On true the round begins: the player is set going. The pause button waits for the guide.
    /// </summary>
    public void ActiveCurrentPanel(bool flag)
    {
        currentPanel.SetActive(flag);
        if (!flag)
        {
            return;
        }
        pauseButton.SetActive(GameManager.GetInstance().NewGuide);
        player.StartMove();
    }

    public void ActiveStartText()
    {
        startText.SetActive(true);
    }

    public void PauseGame()
    {
        pausePanel.SetActive(true);
        pauseButton.SetActive(false);
        player.StopMove();
        Time.timeScale = 0;
    }

    public void ResumeGame()
    {
        pausePanel.SetActive(false);
        resumeCountDown.gameObject.SetActive(true);
    }

    /// <summary>
    /// 恢复倒计时结束
    /// </summary>
    public void LaterResume()
    {
        GameManager.GetInstance().ResumeGame();
        player.ResumeMove();
        Time.timeScale = 1;
        pauseButton.SetActive(true);
    }

    public void ActivePauseButton()
    {
        pauseButton.SetActive(true);
    }

    /// <summary>
    /// Returns 0 when the revive panel takes over the death, a positive number when the player has
    /// already revived in this round and dies at once. Time stops while the panel is open.
    /// </summary>
    public int ActiveRevive(Action callBack)
    {
        if (GameManager.GetInstance().ReviveFlag)
        {
            return 1;
        }
        Time.timeScale = 0;
        reviveButtonController.gameObject.SetActive(true);
        reviveButtonController.ActiveRevive(callBack);
        return 0;
    }

    public void ReviveLife()
    {
        reviveButtonController.reviveTimeCountDown.gameObject.SetActive(false);
        reviveButtonController.gameObject.SetActive(false);
        GameManager.GetInstance().ReviveFlag = true;
        player.Revive();
        Time.timeScale = 1;
        player.StartMove();
    }

    public void ActiveShield(bool flag)
    {
        shield.SetActive(flag);
    }

    public void DiActiveCarryTime()
    {
        carryTimeCountDown.CancelAll();
    }

    public void EndGame()
    {
        currentPanel.SetActive(false);
        startText.SetActive(false);
        DiActiveCarryTime();
        reviveButtonController.gameObject.SetActive(false);
        ActiveEndPanel(true);
        // A video ad played in this round only when it revived the player.
        endButtonController.ShowComment(GameManager.GetInstance().ReviveFlag);
    }

    public void ActiveEndPanel(bool flag)
    {
        endPanel.SetActive(flag);
        if (!flag)
        {
            return;
        }
        // This game unlocked a planet when its score passed the threshold that was next before it.
        GameManager gameManager = GameManager.GetInstance();
        endButtonController.UnlockOtherPlanetFlag = gameManager.BeforeAccScore < gameManager.NextLevelScore && gameManager.AccScore >= gameManager.NextLevelScore;
        endButtonController.ActiveInit();
        endBannerController.ChangeImageObj();
    }

    public void ActiveStartPanel()
    {
        startPanel.SetActive(true);
    }

    public void ActivePlanetPanel(bool flag)
    {
        planetPanel.SetActive(flag);
        if (flag)
        {
            planetButtonController.RefreshPlanetList();
        }
    }

    public void DiActiveSetting()
    {
        settingPanel.SetActive(false);
    }
}
