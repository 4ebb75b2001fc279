/*
 * Wires the block screen's Back button and keeps its title and accumulated-score labels current.
 * Start caches the GameManager and ResourceManager singletons and the Localizatron instance.
 * Update then re-translates both labels every frame, and a Back click calls Home and then
 * RetryGame on GameManager.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BlockButtonController : MonoBehaviour {
    public Text level;
    public Text accScore;
    private GameManager gameManager;
    private ResourceManager resourceManager;
    private Localizatron localizatron;

    void Start () {
        gameManager = GameManager.GetInstance();
        resourceManager = ResourceManager.GetInstance();
        bindBtnEvents();
        localizatron = HESingleton<Localizatron>.Instance;
    }

    void Update()
    {
        level.text = localizatron.Translate(resourceManager.BlockTitle);
        accScore.text = localizatron.Translate("accScore") + gameManager.AccScore;
    }


    /// <summary>
    /// GameObject.Find only returns active objects, so each listed button must be active when Start
    /// runs; each listener captures its own button variable from the loop.
    /// </summary>
    private void bindBtnEvents()
    {
        List<string> buttonNameList = new List<string>();
        buttonNameList.Add("Back");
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
            case "Back":
                gameManager.Home();
                gameManager.RetryGame();
                break;
            default:
                Debug.Log("undefine name:" + sender.name);
                break;
        }
    }
}
