/*
 * Countdown whose CallBackFun asks UIManager to resume and whose LaterTimeCountDown pins this UI
 * element over relatedObj.
 */
using UnityEngine;

public class ResumeCountDown : TimeCountDown {
    public Canvas canvas;
	// Use this for initialization
	protected override void Init () {
	
	}

    protected override void CallBackFun()
    {
        UIManager.instance.LaterResume();
    }

    protected override void LaterTimeCountDown()
    {
        Vector2 pos;
        // Projects relatedObj to screen space through the main camera, then into canvas-local
        // coordinates, which become the anchoredPosition.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Camera.main.WorldToScreenPoint(relatedObj.transform.position), canvas.GetComponent<Camera>(), out pos);

        this.gameObject.GetComponent<RectTransform>().anchoredPosition = pos;
    }
}
