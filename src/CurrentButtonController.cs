/*
 * Binds the in-game Pause and Hexagon buttons: every click plays the click sound, then Pause asks
 * GameManager to pause and Hexagon asks UIManager to resume.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CurrentButtonController : MonoBehaviour {
    public Animator anim;
    private GameManager gameManager;

    void Start () {
        gameManager = GameManager.GetInstance();
        // Unscaled time lets this animator keep playing even when Time.timeScale is zero.
        anim.updateMode = AnimatorUpdateMode.UnscaledTime;
        BindBtnEvents();
    }

    private void BindBtnEvents()
    {
        List<string> buttonNameList = new List<string>();
        buttonNameList.Add("ButtonPause");
        buttonNameList.Add("ButtonHexagon");
        // Buttons are located by name with GameObject.Find, which sees only active objects, and
        // that same name selects the case in OnClick.
        foreach (string btnName in buttonNameList) {
            GameObject button = GameObject.Find(btnName);
            Button btn = button.GetComponent<Button>();
            btn.onClick.AddListener(delegate () {
                OnClick(button);
            });
        }
    }
    private void OnClick(GameObject sender) {
        AudioManager.instance.PlayUIAudio(AudioManager.UIAudioTypeEnum.ClickButton);
        switch (sender.name) {
            case "ButtonPause":
                gameManager.PauseGame();
                break;
            case "ButtonHexagon":
                UIManager.instance.ResumeGame();
                break;
            default:
                Debug.Log("undefine name:" + sender.name);
                break;
        }
    }
}
