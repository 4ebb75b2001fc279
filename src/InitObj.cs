/*
 * Runs the start sequence of a round. It places this object at initPosY, activates and starts the
 * player, and hides the sun; after a delay it snaps to the origin and hands over to
 * GameManager.FinalStartGame. Update hides the splash sun once its animation has played through.
 */
using UnityEngine;

public class InitObj : MonoBehaviour
{

    public GameObject splashSun;
    public ParticleSystem popout;
    public GameObject player;
    public string splashAnimName = "Splash";

    public float initPosY = -2.4f;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartGame()
    {
        gameObject.transform.localPosition = new Vector3(0, initPosY, 0);
        player.SetActive(true);
        player.GetComponent<Player>().StartGame();
        splashSun.SetActive(false);
        GameManager gManager = GameManager.GetInstance();
        // A retry skips the entry animation: the Animator is disabled, the object is moved to the
        // origin, and the callback comes after 1 second instead of 3.
        if (gManager.gameStatus == GameManager.gameStatusEnum.Retry) {
            gameObject.GetComponent<Animator>().enabled = false;
            transform.position = new Vector3(0, 0f, 0f);
            Invoke("InitObjStartGameCallBack", 1);
        } else {
            Invoke("InitObjStartGameCallBack", 3);
        }
    }

    public void ActiveAnim()
    {
        Animator anim = gameObject.GetComponent<Animator>();
        anim.enabled = true;
    }

    public void InitObjStartGameCallBack()
    {
        // Snaps to y = 0 in case the animation left the object elsewhere.
        if (transform.position.y != 0) {
            transform.position = new Vector3(0, 0f, 0f);
        }
        GameManager.GetInstance().FinalStartGame();
    }

    public void IntoSun()
    {
        splashSun.SetActive(true);
        splashSun.GetComponent<Animator>().Play(splashAnimName);
    }

    // Update is called once per frame
    void Update()
    {
        if (splashSun.activeSelf) {
            Animator splashAnim = splashSun.GetComponent<Animator>();
            if (splashAnim.GetCurrentAnimatorStateInfo(0).IsName(splashAnimName)) {
                // A normalizedTime of 1 or more means the state has played at least once in full.
                if (splashAnim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1) {
                    splashSun.SetActive(false);
                }
            }
        }
    }

    public void OutSun()
    {
        popout.Play();
    }
}
