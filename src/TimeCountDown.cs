using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts its seconds down on its Text in unscaled time while active, so it runs while the game is
/// paused. Each time it is shown it starts over; at zero it calls CallBackFun and hides itself.
/// </summary>
public abstract class TimeCountDown : MonoBehaviour
{
    public GameObject relatedObj;
    public Text timeText;
    public float countDownTime = 3;

    private float currentCountSecond;

    protected abstract void Init();
    protected abstract void CallBackFun();
    protected abstract void LaterTimeCountDown();

    void OnEnable()
    {
        currentCountSecond = countDownTime;
        timeText.text = Mathf.CeilToInt(currentCountSecond) + "";
        Init();
    }

    void Update()
    {
        currentCountSecond = currentCountSecond - Time.unscaledDeltaTime;
        LaterTimeCountDown();
        if (currentCountSecond <= 0)
        {
            CallBackFun();
            gameObject.SetActive(false);
            return;
        }
        timeText.text = Mathf.CeilToInt(currentCountSecond) + "";
    }
}
