using UnityEngine;
public class NoStopModel : MonoBehaviour {

    //英文上滑持续动画
    public GameObject smoothUpEnglish;
    //中文上滑持续动画
    public GameObject smoothUpChinese;
    //英文上下滑持续动画
    public GameObject smoothAllEnglish;
    //中文上下滑持续动画
    public GameObject smoothAllChinese;
    //当前上滑持续动画
    private GameObject smoothUp;
    //当前上下滑持续动画
    private GameObject smoothAll;
    //消失动画延迟
    public float disappearTime = 1.3f;
    //上滑动画播放
    private Animator upAnim;
    //上下滑动画播放
    private Animator allAnim;

    //初始化
	void Start () {
	    // Any language other than zh-CN uses the English animations.
	    if(HESingleton<Localizatron>.Instance.GetCurrentLanguage()== "zh-CN"){
            smoothUp = smoothUpChinese;
            smoothAll = smoothAllChinese;
        }else{
            smoothUp = smoothUpEnglish;
            smoothAll = smoothAllEnglish;
        }
        upAnim = smoothUp.GetComponent<Animator>();
        allAnim = smoothAll.GetComponent<Animator>();
	}

    //上滑展示
    public void ShowSmoothUP()
    {
        GameManager gameManager = GameManager.GetInstance();
        //上下滑都解锁时展示上下滑解锁
        if (gameManager.upContinueFlag && gameManager.downContinueFlag)
        {
            // With both directions unlocked, the combined animation plays and, after the if-else,
            // is set back to Idle after disappearTime.
            allAnim.Play("SmoothMove_In_Up");
        }
        else
        {
            //上滑解锁时展示上滑解锁
            if (gameManager.upContinueFlag)
            {
                upAnim.Play("SmoothUp_In");
                Invoke("DisappearSmoothUp", disappearTime);
                // The return skips the DisappearSmoothAll call below, so only the upward animation
                // is reset.
                return;
            }
            //下滑解锁时展示上下滑解锁
            else if (gameManager.downContinueFlag)
            {
                // When neither flag is set nothing plays here, but DisappearSmoothAll is still
                // scheduled.
                allAnim.Play("SmoothMove_Out_01");
               
            }
        }
        //播放结束
        	Invoke("DisappearSmoothAll",disappearTime);
	
    }
    //下滑展示
    public void ShowSmoothDown()
    {
        GameManager gameManager = GameManager.GetInstance();
        if (gameManager.downContinueFlag)
        {
            // No reset is scheduled here; the animation stays until InitAll or another play.
            allAnim.Play("SmoothMove_In");
        }
    }

    //消失动画
    private void DisappearSmoothUp()
    {
        upAnim.Play("Idle");
    }

    private void DisappearSmoothAll()
    {
        allAnim.Play("Idle");
    }

    //初始化动画
    public void InitAll()
    {
        //清空动画
        upAnim.Play("Idle");
        allAnim.Play("Idle");
    }
}
