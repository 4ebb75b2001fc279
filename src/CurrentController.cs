/*
 * Copies GameManager's current score into the mission score label every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentController : MonoBehaviour {
    public Text missionScore;
    private GameManager gameManager;

    // Use this for initialization
    void Start () {
        gameManager = GameManager.GetInstance();
    }
    	
	void Update () {
        missionScore.text = gameManager.CurrentScore + "";
    }
}
