/*
 * Controls the player piece: tap-driven vertical movement under physics, switching between light,
 * dark and in-sun visuals, the shield after a revive, and two death paths. StartGame resets every
 * flag and shows the in-sun visual with physics stopped, and motion begins only once StartMove
 * sets moveFlag. Each Update passes gates for game status, UI pointer and the time-text stay flag,
 * then handles a pending death before tracking direction and calling PlayerMove. ActiveDead ends
 * the game on the next Update, while CircleKnockDead goes through UIManager's revive offer and
 * LaterDead's dying animation.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public GameObject invincibleObj;
    public GameObject lightPlayer;
    public GameObject darkPlayer;
    public GameObject intoSunPlayer;
    public float squareExpandRate = 0.15f;
    public float squareGlowExpandRate = 0.17f;
    public bool changeScale;
    public Animator intoSunAnim;
    public SunOutCircle sunOutCircle;
    public bool trappedObjFlag = true;
    public NewGuideModel newGuideModel;

    private string intoDieAnimName = "Insidesun_Die";

    public bool TrappedObjFlag
    {
        get
        {
            return trappedObjFlag;
        }
    }

    private float realSpeed;
    private float initX;
    private bool deadStatus = false;
    private bool knockDeadStatus = false;

    private PlayerFactory playerfactory;
    private bool moveFlag = false;

    private Rigidbody2D rigbody;
    /// <summary>
    /// True while vertical velocity is zero or upward and false while falling; Update refreshes it
    /// every frame.
    /// </summary>
    private bool speedDirection = true;
    private GameManager gameManager;
    private PlayerSub currentPlayer; 
    private GameObject currentPlayerObj;
    /// <summary>
    /// Set by IntoSun and Revive and cleared by ExitSun; while it is set, PlayerMove leaves gravity
    /// off and damps downward speed.
    /// </summary>
    private bool intoSunFlag = false;
    private Vector3 initPos;
    /// <summary>
    /// Set by Revive; it keeps StartMove from starting the guide and makes the sun transitions hide
    /// and restore the shield, and ReachDestination clears it when the shield drops.
    /// </summary>
    private bool reviveFlag = false;

    public bool ReviveFlag
    {
        get
        {
            return reviveFlag;
        }
    }

    public void StartGame()
    {
        gameManager = GameManager.GetInstance(); 
        rigbody = gameObject.GetComponent<Rigidbody2D> ();
        playerfactory = PlayerFactory.instance;
        // Position is reset in local space, so initX is the resulting world x, which PlayerMove
        // then holds the piece to.
        transform.localPosition = new Vector3(0, playerfactory.initPlayerPosY, 0);
        initX = transform.position.x;
        trappedObjFlag = true;

        currentPlayerObj = lightPlayer;
        currentPlayer = lightPlayer.GetComponent<PlayerSub>();
        darkPlayer.SetActive(false);
        lightPlayer.SetActive(false);
        intoSunPlayer.SetActive(true);
        invincibleObj.SetActive(false);


        rigbody.velocity = new Vector3 (0, 0, 0);
        rigbody.gravityScale = 0;

        moveFlag = false;
        deadStatus = false;
        knockDeadStatus = false;
        intoSunFlag = false;
        speedDirection = true;
        changeScale = false;
        reviveFlag = false;
    }

    void Start()
    {
        StartGame();
    }

    void Update () {
        // Physics is left untouched while the game is in NotStart, PreStart or Pause, so the piece
        // keeps whatever state the pause code gave it.
        if (GameManager.GetInstance().gameStatus == GameManager.gameStatusEnum.NotStart ||
            GameManager.GetInstance().gameStatus == GameManager.gameStatusEnum.PreStart ||
            GameManager.GetInstance().gameStatus == GameManager.gameStatusEnum.Pause)
        {
            return;
        }

        if (GameManager.GetInstance().gameStatus == GameManager.gameStatusEnum.Pause &&
            !GameManager.GetInstance().NewGuide)
        {
            rigbody.velocity = new Vector3(0, 0, 0);
            rigbody.gravityScale = 0;
            return;
        }

        // Taps over UI elements must not move the piece, so the frame is skipped while the pointer
        // is over one.
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }

        if (gameManager.timeTextStayFlag)
        {
            return;
        }
        
        // deadStatus, set by ActiveDead, ends the game on the first Update that gets this far.
        if (deadStatus)
        {
            gameObject.SetActive(false);
            gameManager.GameOver();
            return;
        }

        if (knockDeadStatus)
        {
            // The game ends only after the dying animation has played through once (normalized
            // time past 1); until then every frame returns here.
            AnimatorStateInfo animState = intoSunAnim.GetCurrentAnimatorStateInfo(0);
            if (animState.IsName(intoDieAnimName) && animState.normalizedTime > 1f)
            {
                gameObject.SetActive(false);
                gameManager.GameOver();
            }
            return;
        }
         
        if (rigbody.velocity.y >= 0) {
            speedDirection = true;
        } else {
            speedDirection = false;
        }

        if (!speedDirection && gameManager.CarryNum > 0 && !intoSunFlag)
        {
            gameManager.upContinueFlag = false;
        }
        PlayerMove ();
	}

    void PlayerMove ()
    {
        if (!moveFlag) {
            return;
        }

        // Each tap zeroes velocity before the impulse, so the jump doesn't depend on prior motion;
        // a tap while falling uses half of upSpeed.
        if (Input.GetMouseButtonDown (0)) {
            if (!speedDirection && gameManager.CarryNum == 0)
            {
                gameManager.downContinueFlag = false;
            }
            rigbody.velocity = new Vector3(0, 0, 0);
            
            if (speedDirection) {
                rigbody.AddForce (new Vector3 (0, playerfactory.upSpeed, 0), ForceMode2D.Impulse);
            } else {
                rigbody.AddForce (new Vector3 (0, playerfactory.upSpeed / 2, 0), ForceMode2D.Impulse);
            }
            AudioManager.instance.PlayObjAudio(AudioManager.ObjAudioTypeEnum.PlayerClick);
        }

        // Gravity is switched on lazily, so after IntoSun, StopMove or StartGame left it at zero,
        // the next moving frame outside the sun restores playerfactory.gravityScale.
        if (!intoSunFlag && rigbody.gravityScale == 0)
        {
            rigbody.gravityScale = playerfactory.gravityScale;
        }
        if (intoSunFlag && !deadStatus)
        {
            // Inside the sun, downward speed is reduced by intoSunUpSpeed per second while upward
            // speed is left alone; for example -2 with 0.05 at 60 fps becomes about -1.9992 after
            // one frame.
            if (rigbody.velocity.y < 0)
            {
                rigbody.velocity = new Vector2 (rigbody.velocity.x, rigbody.velocity.y + playerfactory.intoSunUpSpeed * Time.deltaTime);
            }
        }

        // x is pinned to initX every frame so forces can only move the piece vertically.
        transform.position = new Vector3(initX,transform.position.y,transform.position.z);
    }

    public void SetCarryTrappedObj(bool status)
    {
        // Only true switches visuals: dark is hidden and light becomes current, though light isn't
        // activated here; false only records the flag.
        trappedObjFlag = status;
        if (status)
        {
            darkPlayer.SetActive(false);
            currentPlayer = lightPlayer.GetComponent<PlayerSub>();
            currentPlayerObj = lightPlayer;
        }
    }

    public void ClearVelocity()
    {
        rigbody.velocity = new Vector3 (0, 0, 0);
    }

    public void StartMove ()
    {
        moveFlag = true;
        rigbody.velocity = new Vector3 (0, 0, 0);
        rigbody.AddForce (new Vector3 (0, playerfactory.upSpeed, 0), ForceMode2D.Impulse);

        initPos = transform.position;

        // Until the guide is passed, the round's first move starts its hints; a revive's move does not.
        if (!gameManager.NewGuide && !reviveFlag)
        {
            if (gameManager.GuideRound == GameManager.NewGuideRoundEnum.First)
            {
                newGuideModel.ActiveBlock();
            }
            else
            {
                newGuideModel.ActiveEnergyBall();
            }
        }
    }

    public void ActiveDead ()
    {
        deadStatus = true;
    }

    public void Dead ()
    {
        rigbody.gravityScale = 0;
        rigbody.velocity = new Vector3 (0, 0, 0);
        moveFlag = false;
    }

    public void CircleKnockDead()
    {
        Dead();
        // LaterDead is handed to ActiveRevive as a callback; only a positive return runs it right
        // away, otherwise this returns with physics stopped.
        int actived = UIManager.instance.ActiveRevive(LaterDead);
        if (actived <= 0)
        {
            return;
        }
        LaterDead();
    }

    public void LaterDead()
    {
        // Time scale is forced back to 1 so the dying animation and the downward impulse actually
        // play out.
        Time.timeScale = 1;
        intoSunAnim.Play(intoDieAnimName);
        knockDeadStatus = true;
        rigbody.AddForce(new Vector3(0, playerfactory.dieDownSpeed, 0), ForceMode2D.Impulse);
    }

    // 内部使用
    void ChangeScale ()
    {
        // The square's scale change yields offsetY, and the circle and tail are then shifted down
        // by twice that offset.
        float offsetY = ObjScaleChange(currentPlayer.square, squareExpandRate);
        ObjScaleChange(currentPlayer.squareGlow, squareGlowExpandRate);
        ChangeComponentAlpha(currentPlayer.squareGlow, squareGlowExpandRate);
        ChangeComponentPos(currentPlayer.downCircle, offsetY);
        ChangeComponentPos(currentPlayer.tail, offsetY);
    }

    private float ObjScaleChange(GameObject gameObj, float rate)
    {
        SpriteRenderer spriteRender = gameObj.GetComponent<SpriteRenderer>();
        Sprite sprite = spriteRender.sprite;
        // The y scale is set straight from vertical speed times rate, and the object moves down by
        // the scale change times the sprite's half-height; velocity 10 and rate 0.15 give scale
        // 1.5, and from 1 with extents 0.5 the offset is 0.25.
        float y = rigbody.velocity.y * rate;

        Vector3 oldScale = gameObj.transform.localScale;
        float oldScaleY = oldScale.y;
        gameObj.transform.localScale = new Vector3(oldScale.x, y, oldScale.z);
        float offsetY = (gameObj.transform.localScale.y - oldScaleY) * sprite.bounds.extents.y;
        gameObj.transform.position = new Vector3(gameObj.transform.position.x, gameObj.transform.position.y - offsetY, gameObj.transform.position.z);    
        return offsetY; 
    }

    //yInterval = Y2 - Y1
    private void ChangeComponentPos(GameObject gameObj, float yInterval)
    {
        gameObj.transform.position = new Vector3(gameObj.transform.position.x, gameObj.transform.position.y - yInterval * 2, gameObj.transform.position.z);
    }

    private void ChangeComponentAlpha(GameObject gameObj, float rate)
    {
        // Alpha is the glow's absolute y scale relative to upSpeed/mass*rate, capped at 1; upSpeed
        // 20, mass 1 and rate 0.17 give 3.4, so scale 1.7 gives alpha 0.5.
        float standard = playerfactory.upSpeed / rigbody.mass * rate;
        float yScale = Mathf.Abs(gameObj.transform.localScale.y);

        float alphaRate = yScale >= standard ? 1 : yScale / standard;
        Color oldColor = gameObj.GetComponent<SpriteRenderer>().color;
        gameObj.GetComponent<SpriteRenderer>().color = new Color(oldColor.r, oldColor.g, oldColor.b, alphaRate); 
    }

    public void ReachDestination()
    {
        lightPlayer.SetActive(false);
        darkPlayer.SetActive(true);
        currentPlayer = darkPlayer.GetComponent<PlayerSub>();
        currentPlayerObj = darkPlayer;

        //护盾消失
        if (invincibleObj.activeSelf)
        {
            // Reaching the destination ends a revive's shield: the shield object, reviveFlag and
            // the UI shield indicator are all cleared.
            invincibleObj.SetActive(false);
            reviveFlag = false;
            UIManager.instance.ActiveShield(false);
        }
    }

    public void TurnLight()
    {
        darkPlayer.SetActive(false);
        lightPlayer.SetActive(true);
        currentPlayer = lightPlayer.GetComponent<PlayerSub>();
        currentPlayerObj = lightPlayer;
    }

    public void IntoSun()
    {
        intoSunFlag = true;
        changeScale = false;
        currentPlayerObj.SetActive(false);
        intoSunPlayer.SetActive(true);
        // A revived piece hides its shield while inside the sun; ExitSun shows it again.
        if (reviveFlag)
        {
            invincibleObj.SetActive(false);
        }

        rigbody.gravityScale = 0;
        rigbody.velocity = new Vector3(0, 0, 0);
        rigbody.AddForce(new Vector3(0, playerfactory.intoSunSpeed, 0), ForceMode2D.Impulse);
    }

    public void ExitSun()
    {
        intoSunFlag = false;
        currentPlayerObj.SetActive(true);
        intoSunPlayer.SetActive(false);
        changeScale = true;
        if (reviveFlag)
        {
            invincibleObj.SetActive(true);
            UIManager.instance.ActiveShield(true);
        }
    }

    public void StopMove()
    {
        rigbody.velocity = new Vector3(0, 0, 0);
        rigbody.gravityScale = 0;
        currentPlayer.Pause();
    }

    public void ResumeMove()
    {
        // Gravity isn't restored here; PlayerMove does so on the next moving frame when it finds
        // gravityScale at zero outside the sun.
        currentPlayer.Resume();
        rigbody.velocity = new Vector3(0, 0, 0);
    }

    public void Revive()
    {
        transform.position = initPos;
        intoSunFlag = true;
        changeScale = false;
        currentPlayerObj.SetActive(false);
        intoSunPlayer.SetActive(true);
        rigbody.gravityScale = 0;
        rigbody.velocity = new Vector3(0, 0, 0);
        intoSunAnim.Play("Insidesun_Idle");

        // If the trapped object was lost, the flag is restored and one carry is returned to
        // GameManager.
        if (!trappedObjFlag)
        {
            SetCarryTrappedObj(true);
            GameManager.GetInstance().AddCarryNum(1);
        }

        UIManager.instance.DiActiveCarryTime();
        sunOutCircle.TrappedObj = false;
        // Set last, so the next StartMove skips the guide and ExitSun brings the shield back.
        reviveFlag = true;
    }
}
