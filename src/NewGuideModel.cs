/*
 * Runs the in-game tutorial as a timed chain. ActiveBlock or ActiveEnergyBall schedule
 * ActiveGuide, which pauses the game, the music and the player. ActiveGuideSetup then reveals one
 * text every appearTime seconds, calling itself again until the round's texts are shown. A click
 * then runs CloseGuide, which plays the exit animations, and CloseAll, which hides the texts,
 * advances or ends the guide round and resumes play. setupNum and closeFlag carry the state
 * between these Invoke-driven steps.
 */
using UnityEngine;

//新手引导控制类
public class NewGuideModel : MonoBehaviour {
    //新手引导动画item
	public GameObject tapText;
	public GameObject avoidText;
    public GameObject targetText;
    public GameObject hotText;
    public GameObject rechargeText;
    public GameObject timeText;
    //出现间隔时间
    public float appearTime = 1.0f;
    //block对象
    public GameObject block;
    //energyBall对象
    public GameObject energyBall;
    //角色
    public Player player;
    //文本文字控制对象
    public GameObject newGuideCircle;
    //引导步骤
    private int setupNum = 0;
    //文本UI动画文字控制对象
    private GameObject energyText;

    private Animator anim;

    private string disappearAnimName = "Guide_Out";

    private bool closeFlag = false;

    // Use this for initialization
    void Start ()
    {
        // Each text gets a NewGuideItemModel here so CloseGuide can find it later with
        // GetComponent; the item's own Start runs once the text is first activated.
        targetText.AddComponent<NewGuideItemModel>();
        targetText.SetActive(false);

		tapText.AddComponent<NewGuideItemModel>();
		tapText.SetActive(false);

        hotText.AddComponent<NewGuideItemModel>();
        hotText.SetActive(false);

        rechargeText.AddComponent<NewGuideItemModel>();
        rechargeText.SetActive(false);

        timeText.AddComponent<NewGuideItemModel>();
        timeText.SetActive(false);

		avoidText.AddComponent<NewGuideItemModel>();
		avoidText.SetActive(false);

        Destroy(energyBall);
        anim = this.gameObject.GetComponent<Animator>();
		// When this is true, block and newGuideCircle are destroyed, which is why ActiveAll checks
		// them against null.
		if(GameManager.GetInstance().NewGuide){
			Destroy(block);
			Destroy(newGuideCircle);
		}
	}

    void Update()
    {
        // Clicks are ignored until ActiveGuideSetup has shown the last text and set closeFlag;
        // CloseGuide clears it at once, so one click closes only once.
        if (closeFlag&&Input.GetMouseButtonDown(0))
        {
            CloseGuide();
        }
    }

    //触发新手引导
    private void ActiveGuide()
    {
        GameManager.GetInstance().gameStatus = GameManager.gameStatusEnum.Pause;
        
		//暂停背景音乐
		AudioManager.instance.PauseUIAudio();
        player.StopMove();
		anim.Play("NewBackgroundAppear");
        setupNum++;
        Invoke("ActiveGuideSetup",appearTime);
    }
    //新手引导动画文本出现
    public void ActiveGuideSetup()
    {
		if(GameManager.GetInstance().GuideRound==GameManager.NewGuideRoundEnum.First){
	        // With appearTime 1 in the first round, ActiveGuide sets setupNum to 1. hotText then
	        // shows after 1 s, tapText after 2 s, avoidText after 3 s and targetText after 4 s. At
	        // 5 s setupNum is 5 and the default case is taken.
	        switch (setupNum)
	        {
	            case 1: hotText.SetActive(true); break;
				case 2:tapText.SetActive(true);break;
				case 3: avoidText.SetActive(true); break;
	            case 4: targetText.SetActive(true); break;
	            // Returning here skips the reschedule below, which ends the chain.
	            default:closeFlag = true; return;
	        }
	    }
		if(GameManager.GetInstance().GuideRound==GameManager.NewGuideRoundEnum.Second){
	        switch (setupNum)
	        {
	            case 1: timeText.SetActive(true); break;
	            case 2: rechargeText.SetActive(true); break;
	            case 3: hotText.SetActive(true); break;
	            default:closeFlag = true; return;
	        }
	    }
        setupNum++;
        Invoke("ActiveGuideSetup", appearTime);
    }

    //关闭新手引导
    private void CloseGuide()
    {
        closeFlag = false;
		if(GameManager.GetInstance().GuideRound==GameManager.NewGuideRoundEnum.First){
	        targetText.GetComponent<NewGuideItemModel>().PlayAnim(disappearAnimName);
			avoidText.GetComponent<NewGuideItemModel>().PlayAnim(disappearAnimName);
	        tapText.GetComponent<NewGuideItemModel>().PlayAnim(disappearAnimName);
	        hotText.GetComponent<NewGuideItemModel>().PlayAnim(disappearAnimName);
	        gameObject.GetComponent<Animator>().Play("NewBackgroundDisAppear");
	        // CloseAll waits appearTime so Guide_Out can play before the texts are hidden.
	        Invoke("CloseAll", appearTime);
		}
        if (GameManager.GetInstance().GuideRound==GameManager.NewGuideRoundEnum.Second)
        {
            hotText.GetComponent<NewGuideItemModel>().PlayAnim(disappearAnimName);
            rechargeText.GetComponent<NewGuideItemModel>().PlayAnim(disappearAnimName);
            timeText.GetComponent<NewGuideItemModel>().PlayAnim(disappearAnimName);
            gameObject.GetComponent<Animator>().Play("NewBackgroundDisAppear");
            Invoke("CloseAll", appearTime);
        }
    }

    //关闭新手引导和复位
    private void CloseAll()
    {
        GameManager gameManager= GameManager.GetInstance();
		if(gameManager.GuideRound==GameManager.NewGuideRoundEnum.First){
	        targetText.SetActive(false);
			avoidText.SetActive(false);
	        tapText.SetActive(false);
	        hotText.SetActive(false);
	        setupNum = 0;
			// Only the first round resets setupNum and moves to the next round; the second round
			// ends the guide instead.
			GameManager.GetInstance().AddGuideRound();
	        GameManager.GetInstance().gameStatus = GameManager.gameStatusEnum.Start;
		}else if (gameManager.GuideRound==GameManager.NewGuideRoundEnum.Second) {
            hotText.SetActive(false);
            rechargeText.SetActive(false);
            timeText.SetActive(false);
            GameManager.GetInstance().gameStatus = GameManager.gameStatusEnum.Start;
            gameManager.EndGuide();
        }
        // Runs after either round, undoing what ActiveGuide paused; circle and block are touched
        // only if Start did not destroy them.
        ActiveAll();
		//激活暂停按钮
		UIManager.instance.ActivePauseButton();
    }

	//激活播放背景音乐
    private void ActiveAll()
    {
	    if(newGuideCircle!=null)
	        newGuideCircle.SetActive(false);
	    if(block!=null)
	    	block.GetComponent<NewGuideBlock>().moveFlag = true;	
           
		//继续背景音乐
		player.ResumeMove();
        AudioManager.instance.ResumeUIAudio();
	}

    //激活假block（有固定出生点）
    public void ActiveEnergyBall()
    {
        Invoke("ActiveGuide", appearTime);
    }

    //激活新手引导block（没有固定出生点）
    public void ActiveBlock()
    {
        block.SetActive(true);
        block.GetComponent<NewGuideBlock>().moveFlag = true;
		Invoke("ActiveGuide",appearTime);
    }
}
