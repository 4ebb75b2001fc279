/*
 * Counts down on screen and kills the related player when it reaches zero. TimeCount shows the
 * full time and starts counting after startCountDownTime via Invoke. Update then decrements while
 * the game isn't paused and formats the remainder into three labels. At zero it schedules
 * ActiveDead after deadPreTime, which sets the player's dead flag and deactivates this object;
 * CancelAll just deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarryTimeCountDown : MonoBehaviour {
    public float countDownTime = 5.0f;
    public float startCountDownTime = 0.5f;
    public float deadPreTime = 0.2f;
    
    public Text secondText;
    public Text millisecondText;
    public Text microsecondText;
    public GameObject relatedObj;

    private  Player player;
    private float currentCountSecond;
    private bool countDown;
    private float initCount;
    // Use this for initialization
    void Start () {
        player = relatedObj.GetComponent<Player>();
    }
	
	public void TimeCount(){
        gameObject.SetActive(true);
        currentCountSecond = countDownTime;
        // initCount stays 0 for the first counting frame, so that frame subtracts nothing; Update
        // sets it to 1 afterwards.
        initCount = 0;
        secondText.text = "0" + (int)currentCountSecond + ":";
        millisecondText.text = "00";
        microsecondText.text = ":00";
        countDown = false;
        Invoke("StartCountDown",startCountDownTime);
	}

    private void StartCountDown()
    {
        countDown = true;
        AudioManager.instance.PlayUIAudio(AudioManager.UIAudioTypeEnum.ColdCountDown);
    }
	// Update is called once per frame
	void Update () {
		if(!countDown || GameManager.GetInstance().gameStatus == GameManager.gameStatusEnum.Pause){
			return;
		}
		currentCountSecond = currentCountSecond - Time.deltaTime * initCount;
        // Zero is shown at once, and the count stops so the death is scheduled only once.
        if(currentCountSecond <= 0){
            secondText.text = "00:";
            millisecondText.text = "00";
            microsecondText.text = ":00";
            countDown = false;
            Invoke("ActiveDead", deadPreTime);
		} else{
            // Example: 3.4567 s gives inSecond 3, inMillisecond (int)45.67 = 45 and inMicrosecond
            // (int)(4567 - 4500) = 67, shown as 03: 45 :67; single digits get a leading zero.
            int inSecond = (int)currentCountSecond;
            int inMillisecond = (int)((currentCountSecond - inSecond) * 100);
            int inMicrosecond = (int)((currentCountSecond - inSecond) * 10000 - inMillisecond * 100);
            string millisecondStr = inMillisecond + "";
            if (inMillisecond < 10){
                millisecondStr = "0" + millisecondStr;
            }
            string microsecondStr = inMicrosecond + "";
            if (inMicrosecond < 10){
                microsecondStr = "0" + microsecondStr;
            }
            secondText.text = "0" + inSecond + ":";
            millisecondText.text = millisecondStr;
            microsecondText.text = ":" + microsecondStr;
            initCount = 1;
		}
	}

    public void CancelAll(){
        gameObject.SetActive(false);
	}

    private void ActiveDead()
    {
        player.ActiveDead();
        CancelAll();
    }
}
