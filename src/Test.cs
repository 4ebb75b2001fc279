/*
 * Logs an angle derived from a fixed arcsine and its multiples, and each frame counts timeText
 * down into a label, splitting it into digits the same way as CarryTimeCountDown.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour {
    public GameObject cube1, cube2, cube3, cube4, cube5;
    public Text time;
    public float timeText = 5;

    void Start() {
        time.text = timeText + "";
        float result = Mathf.Asin(0.09375f) * 2;
        float angle = result * 180 / Mathf.PI;
        Debug.Log("angle:"+angle + " num:" + (2 * Mathf.PI) / result);
        float ratio = angle;
        // The first pass logs the angle itself; the loop stops once a logged multiple has reached
        // 360.
        for(int i = 0; ratio < 360; i++) {
            ratio = angle * (i + 1);
            Debug.Log("angleRatio:" + ratio);
        }
    }
    void Update() {
        timeText = timeText - Time.deltaTime;
        int inSecond = (int)timeText;
        int inMillisecond = (int)((timeText - inSecond) * 100);
        int inMicrosecond = (int)((timeText - inSecond) * 10000 - inMillisecond * 100);
        // Once all three parts are zero or below, the label stays at 00:00:00 while timeText keeps
        // falling.
        if (inSecond <= 0 && inMillisecond <= 0 && inMicrosecond <= 0) {
            time.text = "00:00:00";
            return;
        }
        string millisecondStr = inMillisecond + "";
        if (inMillisecond < 10) {
            millisecondStr = "0" + millisecondStr;
        }
        string microsecondStr = inMicrosecond + "";
        if (inMicrosecond < 10) {
            microsecondStr = "0" + microsecondStr;
        }
        time.text = "0" + inSecond + ":" + millisecondStr + ":"  + microsecondStr;
    }
}
